/*
 * Tracks player experience ranks: a fixed table of thirty levels maps total points, held by
 * GameStateManager, to a level number and title. Lookups scan the ascending thresholds, so the
 * table must stay sorted by points. Adding points stores them through GameStateManager and can pop
 * up a floating, randomly placed EXP label that fades in and out with HOTween. The first instance
 * becomes the shared singleton and builds the table in Awake, so lookups rely on Awake having run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;


public class ExperienceManager : MonoBehaviour
{

	public GameObject expLabRoot;
	
	public UILabel expLabel;
	
	Tweener alphaTweener;
	Tweener fontSizeTweener;

	List<ExpLevel> levels = new List<ExpLevel>();

	/// <summary>
	/// Later instances leave this unchanged and build no table of their own.
	/// </summary>
	public static ExperienceManager instance = null;
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			
			CreateLevels();
		}
	}
	
	void CreateLevels()
	{
		// Each entry gives level number, minimum points and title, in ascending order; the scans
		// below rely on that order.
		levels.Add(new ExpLevel(1, 0, "Novice"));
		levels.Add(new ExpLevel(2, 200, "Zombie Killer"));
		levels.Add(new ExpLevel(3, 400, "Zombie Slayer"));
		levels.Add(new ExpLevel(4, 800, "Corpse Captain"));
		levels.Add(new ExpLevel(5, 1500, "Zombie's Bane"));
		levels.Add(new ExpLevel(6, 2500, "Undead Destroyer"));
		levels.Add(new ExpLevel(7, 5000, "Walker Killer"));
		levels.Add(new ExpLevel(8, 10000, "Dark Heart"));
		levels.Add(new ExpLevel(9, 16000, "Brain Master"));
		levels.Add(new ExpLevel(10, 25000, "Zombie Master"));
		levels.Add(new ExpLevel(11, 40000, "Zombie Reaper"));
		levels.Add(new ExpLevel(12, 60000, "Brain Collector"));
		levels.Add(new ExpLevel(13, 100000, "Death Finalizer"));
		levels.Add(new ExpLevel(14, 150000, "Living Dead Doom"));
		levels.Add(new ExpLevel(15, 220000, "Ghoul Gunner"));
		levels.Add(new ExpLevel(16, 300000, "Soul Destroyer"));
		levels.Add(new ExpLevel(17, 400000, "Zombinator"));
		levels.Add(new ExpLevel(18, 525000, "Angel of Undead"));
		levels.Add(new ExpLevel(19, 750000, "Annihilator"));
		levels.Add(new ExpLevel(20, 1000000, "Zombie's Ruin"));
		levels.Add(new ExpLevel(21, 1400000, "Decapitator"));
		levels.Add(new ExpLevel(22, 2000000, "Brain Destroyer"));
		levels.Add(new ExpLevel(23, 2500000, "Soul Eater"));
		levels.Add(new ExpLevel(24, 3000000, "Master of Zombies"));
		levels.Add(new ExpLevel(25, 4000000, "Necro Master"));
		levels.Add(new ExpLevel(26, 5000000, "Zombie Legend"));
		levels.Add(new ExpLevel(27, 7000000, "Death Lord"));
		levels.Add(new ExpLevel(28, 10000000, "Death Incarnate"));
		levels.Add(new ExpLevel(29, 12500000, "Immortal"));
		levels.Add(new ExpLevel(30, 20000000, "God of Zombies"));
		
	}
	
	
	
	public string PointsToName(int expPts)
	{
		return GetLevelForPoints(expPts).levName;
	}
	
	/// <summary>
	/// Returns the highest level whose threshold is at or below expPts: 450 stops at 800 and
	/// returns level 3; anything from 20,000,000 up returns level 30, and values under 200 return
	/// level 1.
	/// </summary>
	public ExpLevel GetLevelForPoints(int expPts)
	{
		for(int i = 1; i < levels.Count; i++)
		{
			if(expPts < levels[i].points)
			{
				return levels[i-1];
			}
		}
		
		return levels[levels.Count-1];
	}
	
	public int PointsToLevel(int expPts)
	{
		return GetLevelForPoints(expPts).levNum;
	}
	
	public int GetTotalExperiencePoints()
	{
		return GameStateManager.instance.GetNumExpPts();
	}
	
	/// <summary>
	/// At the top rank there is no next level, and the progress is full.
	/// </summary>
	public float GetPercentToNextLevel()
	{
		if(GetPointsToNextLevel() == 0)
		{
			return 1f;
		}
		float currLevelPoints = GetCurrentLevel().points;
		float currPoints = GetTotalExperiencePoints();
		float nextLevelPoints = GetLevel(GetCurrentLevel().levNum+1).points;
		
		// With 450 points this is (450-400)/(800-400) = 0.125.
		return Mathf.InverseLerp(currLevelPoints, nextLevelPoints, currPoints);
	}
	
	/// <summary>
	/// Same scan as GetLevelForPoints; 450 points gives 800-450 = 350, and zero at the top level.
	/// </summary>
	public int GetPointsToNextLevel()
	{
		int curr = GetTotalExperiencePoints();
		for(int i = 1; i < levels.Count; i++)
		{
			if(curr < levels[i].points)
			{				
				return levels[i].points - curr;
			}
		}
		
		return 0;
	}
	
	public int GetExperienceLevel()
	{
		return PointsToLevel(GameStateManager.instance.GetNumExpPts());
	}
	
	public ExpLevel GetCurrentLevel()
	{
		int expPts = GetTotalExperiencePoints();
		return GetLevelForPoints(expPts);
	}
	
	public ExpLevel GetLevel(int lnum)
	{
		for(int i = 0; i < levels.Count; i++)
		{
			if(levels[i].levNum == lnum)
			{
				return levels[i];
			}
		}
		
		// An unknown number yields a placeholder level 0 with no name rather than null.
		Debug.LogWarning("No such level!");
		return new ExpLevel(0,0,string.Empty);
		
	}
	
	
	public string GetNameForLevel(int level)
	{
		return GetLevel(level).levName;
	}
	
	public string GetNameForCurrentLevel()
	{
		return GetCurrentLevel().levName;
	}
	

	public void AddExperiencePoints(int numPts, bool show = false, float delayShowingMessage = 0)
	{
		Debug.Log("Adding exp pts: "+numPts + " show: "+show);
		
		// Zero or negative amounts are ignored, so nothing is stored or shown.
		if(numPts <= 0)
			return;
		
		GameStateManager.instance.AddExperience(numPts);

		if(show == true)
		{
			StartCoroutine(DoShowNumPts(numPts, delayShowingMessage));
		
		}
		
	}
	
	IEnumerator DoShowNumPts(int numPts, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// Tweens from an earlier pop-up are stopped so a new one restarts the animation instead of
		// fighting it.
		if(alphaTweener != null)
		{
			alphaTweener.Kill();
			alphaTweener = null;
		}
		if(fontSizeTweener != null)
		{
			fontSizeTweener.Kill();
			fontSizeTweener = null;
		}
		
		Debug.Log("Setting exp root active");
		
		expLabRoot.SetActive(true);

		expLabel.text = string.Empty + numPts +" EXP";
		expLabel.transform.localRotation = Quaternion.Euler(0,0,Random.Range(-30f,30f));
		expLabel.transform.localPosition = new Vector3(Random.Range(-220f,220f),Random.Range(-200f,160f));


		// Starts fully transparent; the yoyo tween fades to white over 0.75 seconds and back, then
		// hides the root.
		expLabel.color = new Color(1,1,1,0);

		
		alphaTweener = HOTween.To(expLabel, 0.75f, 
			new TweenParms()
				.Prop("color", Color.white)
				.Loops(2, LoopType.Yoyo).OnComplete(()=>{expLabRoot.SetActive(false);}));
				
	
		
	}
	
	public void AddExperiencePoints(Currency curr, int val)
	{
		
		int expPts;
		switch(curr)
		{
		case Currency.Cash:
			// One Cash unit is worth 100 points and any other currency 5, so 3 Cash gives 300
			// points, shown at once.
			expPts = val*100;
			break;
		default:
			expPts = val*5;
			break;
		}
		
		AddExperiencePoints(expPts, true, 0);
	}
}
