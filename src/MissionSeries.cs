/*
 * Groups a zone's missions under a series type and name, and derives an identifier from them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissionSeries
{
    public MissionSeriesType seriesType;
    public int zoneNumber;
    public List<Mission> missions;
    public string seriesName;
    public string seriesID;

    public MissionSeries( MissionSeriesType sType, int zoneN, List<Mission> misns, string sName)
    {
        seriesType = sType;
        zoneNumber = zoneN;
        missions = misns;
        seriesName = sName;
        // Zone 2 with name Alpha yields "Z2T:" + type + "N:Alpha"; a series named exactly Tutorial
        // gets the fixed ID "Tutorial" instead.
        seriesID = "Z" + zoneNumber + "T:" + sType + "N:" + sName;
        if ("Tutorial".Equals(sName))
        {
            seriesID = "Tutorial";
        }
    }

}
