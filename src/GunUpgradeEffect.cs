/*
 * Holds the GunAttributes passed to its constructor in attributesIncrease.
 */
using UnityEngine;

public class GunUpgradeEffect
{
	public GunAttributes attributesIncrease;
	
	public GunUpgradeEffect(GunAttributes ga)
	{
		attributesIncrease = ga;
	}
}
