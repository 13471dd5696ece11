/*
 * Describes a zombie-mode setup: a level name, a start point, a starting Y rotation, a platform
 * flag, a walk distance, and a minimum and maximum zombie distance. Level names are kept as shared
 * static strings, and CommonZombieSettings builds ready-made setups that refer to them.
 * GetZone1Setting, GetZone2Setting and GetZone3Setting each gather a fixed set of those setups and
 * pick one with the caller's System.Random, so a generator with a fixed seed repeats its choices.
 * ZombieAtmosphere is a separate small holder for a darkness value, set through chained calls.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ZombieSetting
{
    public string levelName;
    public bool isPlatform;
    public float initialYRotation;
    public Vector3 initialStartPoint;

    /// <summary>
    /// Each CommonZombieSettings preset takes one of these as its levelName, so several presets
    /// share a scene. The picker methods place the Desert and BusHill presets in zone 1 and the
    /// OpenRocky presets in zone 3.
    /// </summary>
    public static string SnowScene      = "Snow_Scene_01_Zombie";//zone 2
    public static string OpenRocky      = "BootcampScene"; //unfortunately bootcamp zombie scene is something different
    public static string CityFoggy      = "Baked"; //zone 2
    public static string Treehouse      = "Scene_06_Zombie";//zone 2
    public static string Forest         = "MEP_Scene_04_Zombie";//zone 3
    public static string TikiVillage    = "MEP_Scene_03_Zombie";//zone 3
    public static string Yosemite       = "Scene_01_Zombie";//zone 1
    public static string Desert         = "MEP_DesertZombie";
    public static string BusHill        = "TestScene";

    /// <summary>
    /// Most presets pass 10 and 30 here; a few use wider ranges, such as 20–50 for OpenRocky2 and
    /// 40–150 for OpenRockyPlatformFar.
    /// </summary>
    public float minZomDist;
    public float maxZomDist;
    /// <summary>
    /// Both constructors assign this field, so the 5 is always replaced, either by walkD (default
    /// 4) or by the copied setting's value.
    /// </summary>
    public float walkDistance = 5f;
    public ZombieSetting(string ln, Vector3 stPt, float yRot, bool isPlat = false, float walkD=4f, float minzd=10, float maxzd=30)
    {
        levelName = ln;
        initialStartPoint = stPt;
        initialYRotation = yRot;
        isPlatform = isPlat;
        walkDistance = walkD;
        minZomDist = minzd;
        maxZomDist = maxzd;
    }

    /// <summary>
    /// Copies each field of zs into a new instance, so edits to the copy leave the shared presets
    /// untouched; zs must not be null.
    /// </summary>
    public ZombieSetting( ZombieSetting zs)
    {
        levelName = zs.levelName;
        isPlatform = zs.isPlatform;
        walkDistance = zs.walkDistance;
        initialYRotation = zs.initialYRotation;
        initialStartPoint = zs.initialStartPoint;
        maxZomDist = zs.maxZomDist;
        minZomDist = zs.minZomDist;
    }

}


/// <summary>
/// These static presets are created once and shared by every caller. Each picker below returns one
/// of these instances, not a new object. A caller that edits the result therefore changes it for
/// every later pick, unless it first copies it with the ZombieSetting copy constructor.
/// </summary>
public class CommonZombieSettings
{
    //Snow Map Zombie Modes
    public static ZombieSetting Snow1 =     new ZombieSetting(ZombieSetting.SnowScene, 
        new Vector3(210.8684f,      2.237648f,      101.4445f), 322.6f, false, 4f, 10, 30);
    public static ZombieSetting Snow2 =     new ZombieSetting(ZombieSetting.SnowScene, 
        new Vector3(202.3f,         2.237648f,      154.55f), 232.7f, false, 4f, 10, 30);
    public static ZombieSetting Snow3 =     new ZombieSetting(ZombieSetting.SnowScene, 
        new Vector3(206.8f,         2.15f,          118.4f), 261.7f, false, 4f, 10, 30);
    public static ZombieSetting SnowInHouse=new ZombieSetting(ZombieSetting.SnowScene, 
        new Vector3(196.8f,         1.5f,          101),   2.17f, false, 0.5f, 10, 30);


    //Treehouse Map Zombie Modes
    public static ZombieSetting Tree1 =     new ZombieSetting(ZombieSetting.Treehouse, 
        new Vector3(3434.14f,       69.3f,     1341.399f),  26.8f, false, 1.3f, 10, 30);
    public static ZombieSetting TreeEasier= new ZombieSetting(ZombieSetting.Treehouse, 
        new Vector3(3387.36f,       64.46f,     1342.3f),    88.4f, false, 3f, 10, 30);
    public static ZombieSetting TreeTop =   new ZombieSetting(ZombieSetting.Treehouse, 
        new Vector3(3447.2f,        95.54f,     1341.98f),  187.8f, false, 0.5f, 10, 30);
    public static ZombieSetting TreeInHouse=new ZombieSetting(ZombieSetting.Treehouse, 
        new Vector3(3444.591f,      72.37331f,  1353f),     224.2f, false, 0.5f, 10, 30);

    //Forest Map Zombie Modes
    public static ZombieSetting Forest1 =   new ZombieSetting(ZombieSetting.Forest, 
        new Vector3(-107.175f,      -58.78f,    145.9f),     95f, false, 4f, 10, 30);
    public static ZombieSetting Forest2 =   new ZombieSetting(ZombieSetting.Forest, 
        new Vector3(-90.39646f,     -60f,       148.631f),   266f, false, 2f, 10, 30);
    public static ZombieSetting Forest3 =   new ZombieSetting(ZombieSetting.Forest, 
        new Vector3(-98.65132f,     -57.12843f,  156.1724f), 197.7f, false, 1f, 10, 30);    

    //TikiMapZombie Modes
    public static ZombieSetting Tiki1 =     new ZombieSetting(ZombieSetting.TikiVillage, 
        new Vector3(165.2f,         22.56f,     254.3f),    235f, false, 4f, 10, 30);    
    public static ZombieSetting Tiki2 =    new ZombieSetting(ZombieSetting.TikiVillage, 
        new Vector3(143.0306f,      21.26295f,  244.6299f), 244.6f, false, 4f, 10, 30); 

    /// <summary>
    /// Platform presets pass isPlat true with a walk distance of 0 to 0.3, while the non-platform
    /// presets use 0.5 to 4.
    /// </summary>
    public static ZombieSetting TikiPlatformFar =   new ZombieSetting(ZombieSetting.TikiVillage, 
        new Vector3(104.4724f,      26.74889f,  277.4424f), 100.9f, true, 0.3f, 30f, 80f); 
    public static ZombieSetting TikiPlatform =      new ZombieSetting(ZombieSetting.TikiVillage, 
        new Vector3(149.8528f,      26.15409f,  260.6389f), 95.89f, true, 0.3f, 10, 30);
    public static ZombieSetting TikiInHouse =       new ZombieSetting(ZombieSetting.TikiVillage, 
        new Vector3(176.2708f,      21.26295f,  263.7254f), 199.66f, false, 0.5f, 10, 30);

    //Yosemite Zombie Modes
    public static ZombieSetting Yosemite1 =     new ZombieSetting(ZombieSetting.Yosemite, 
        new Vector3(104.2f, 7, 46.1f), 301, false, 4f, 10, 30);
    public static ZombieSetting YosemiteEasier =new ZombieSetting(ZombieSetting.Yosemite, 
        new Vector3(134.5828f, 9.66f, 36.65f), 288.6f, false, 2f, 10, 30);

    /// <summary>
    /// These use the same start points as Yosemite1 and YosemiteEasier, with initialYRotation
    /// turned by 180: 301 becomes 121, and 288.6 becomes about 108.6.
    /// </summary>
    public static ZombieSetting Yosemite1Backward =     new ZombieSetting(ZombieSetting.Yosemite, 
        new Vector3(104.2f, 7, 46.1f), 121, false, 4f, 10, 30);
    public static ZombieSetting YosemiteEasierBackward =new ZombieSetting(ZombieSetting.Yosemite,
		new Vector3(134.5828f, 9.66f, 36.65f), 108.6000060f, false, 2f, 10, 30);

    //Desert Zomebie Modes
    public static ZombieSetting Desert1 =new ZombieSetting(ZombieSetting.Desert,
        new Vector3(339.72f, 12.95f,  568.1f), 255f, false, 4f, 10, 30);
    public static ZombieSetting Desert2 =new ZombieSetting(ZombieSetting.Desert,
        new Vector3(336.3f, 13.6f,  573.4f), 260, false, 4f, 10, 30);
    public static ZombieSetting Desert3 =new ZombieSetting(ZombieSetting.Desert,
        new Vector3(339.8f,12.95353f,  561.5f), 332, false, 4f, 10, 30);
    public static ZombieSetting BusHill1 =new ZombieSetting(ZombieSetting.BusHill,
        new Vector3(0,1.6f,  0), 40f, false, 4f, 10, 30);
    public static ZombieSetting BusHill2 =new ZombieSetting(ZombieSetting.BusHill,
        new Vector3(5.7f,1.6f,  -1.6f), 225.1f, false, 4f, 10, 30);

    //OpenRocky Zombie Modes
    public static ZombieSetting OpenRocky1 =new ZombieSetting(ZombieSetting.OpenRocky,
        new Vector3(0,1.6f,  0), 0f, false, 4f, 10, 30);
    public static ZombieSetting OpenRocky2 =new ZombieSetting(ZombieSetting.OpenRocky,
        new Vector3(6.453699f,-0.3977618f,  -81.78638f), 0f, false, 4f, 20, 50);

    public static ZombieSetting OpenRockyPlatformFar =   new ZombieSetting(ZombieSetting.OpenRocky, 
        new Vector3(-84.01467f, 11.77618f, -34.89526f), 91.72f, true, 0f, 40f, 150f); 


    //City Zombie Modes
    public static ZombieSetting City1 = new ZombieSetting(ZombieSetting.CityFoggy, 
        new Vector3(-1.4331453f, 12.30386f, -16.825193f), 90f, false, 4f, 10, 30);
    public static ZombieSetting CityAlley = new ZombieSetting(ZombieSetting.CityFoggy, 
        new Vector3(13.14983f, 12.30386f, -43.73f), 0f, false, 2f, 10, 30);

    public static ZombieSetting CityPerch = new ZombieSetting(ZombieSetting.CityFoggy, 
        new Vector3(-4.24f, 17.8857f, -15.21148f), 90f, true, 0f, 10, 30);

    /// <summary>
    /// Builds a fresh list of nine presets on each call and returns one of them. Next(0, Count)
    /// excludes its upper bound, so indices run from 0 to 8 and each preset has a 1 in 9 chance;
    /// rand must not be null.
    /// </summary>
    public static ZombieSetting GetZone1Setting( System.Random rand)
    {
        List<ZombieSetting> list = new List<ZombieSetting>();
        list.Add( Yosemite1);
        list.Add( YosemiteEasier);
        list.Add( Yosemite1Backward);
        list.Add( YosemiteEasierBackward);

        list.Add( Desert1);
        list.Add( Desert2);
        list.Add( Desert3);

        list.Add( BusHill1);
        list.Add( BusHill2);
        return list[rand.Next( 0, list.Count)];
    }
    
    /// <summary>
    /// Ten candidates, each with a 1 in 10 chance. The list order decides which index maps to which
    /// preset, so reordering changes what a given seed produces.
    /// </summary>
    public static ZombieSetting GetZone2Setting( System.Random rand)
    {
        List<ZombieSetting> list = new List<ZombieSetting>();
        list.Add( Tree1);
        list.Add( TreeEasier);
        list.Add( TreeTop);
        list.Add( TreeInHouse);
        
        list.Add( Snow1);
        list.Add( Snow2);
        list.Add( Snow3);
        list.Add( SnowInHouse);

        list.Add( City1);
        list.Add( CityAlley);
        return list[rand.Next( 0, list.Count)];
    }

    /// <summary>
    /// Eight candidates, so each is chosen with probability 1/8.
    /// </summary>
    public static ZombieSetting GetZone3Setting( System.Random rand)
    {
        List<ZombieSetting> list = new List<ZombieSetting>();
        list.Add( Forest1);
        list.Add( Forest2);
        list.Add( Forest3);

        list.Add( Tiki1);
        list.Add( Tiki2);
        list.Add( TikiInHouse);

        list.Add( OpenRocky1);
        list.Add( OpenRocky2);

        return list[rand.Next( 0, list.Count)];
    }
}

/// <summary>
/// Holds a single darkness value; a new instance starts at 0 darkness because float fields default
/// to zero.
/// </summary>
public class ZombieAtmosphere
{
    public float darkness;

    public ZombieAtmosphere WithDarkness(float dk)
    {
        darkness = dk;
        return this;
    }

    /// <summary>
    /// Shorthand for a new instance with darkness dk; for example, Dark(0.5f) has darkness 0.5.
    /// </summary>
    public static ZombieAtmosphere Dark( float dk)
    {
        return new ZombieAtmosphere().WithDarkness( dk);
    }
}
