/*
 * A purchasable upgrade with a level, display name, category, attribute effect and price,
 * identified by a "category_level" string and sorted by category, then level.
 */
using UnityEngine;

public class GunUpgrade : System.IComparable<GunUpgrade> {

    public int levelNum;
    public string name;
    public GunUpgradeCategory category;
    public GunUpgradeEffect upgradeEffect;
    public Price price;

    public GunUpgrade(int lev, string upName, GunUpgradeCategory cat, GunUpgradeEffect ef, Price p){
        levelNum = lev;
        name = upName;
        category = cat;
        upgradeEffect = ef;
        price = p;
    }

    /// <summary>
    /// Explicit, so it is reachable only through IComparable, for example by List.Sort's default
    /// comparer.
    /// </summary>
    int System.IComparable<GunUpgrade>.CompareTo(GunUpgrade gu)
    {
        if( category == gu.category ){
            return levelNum.CompareTo(gu.levelNum);
        }
        else {
            return category.CompareTo(gu.category);
        }
    }

    public string GetUpgradeID(){
        return category.ToString() + "_" + levelNum;
    }
}
