/*
 * Shows the stored XP total, created as 0 if absent, on every assigned text as "XP: " with
 * thousands separators.
 */
using UnityEngine;

public class Leaderboard : MonoBehaviour 
{

	int pointsEarned;

	public TextMesh[] xpPointsText;
	
	
	void  Start () 
    {
	   if(!PlayerPrefs.HasKey("XPPoints"))
	   {
		   PlayerPrefs.SetInt("XPPoints", 0);
	   }

	   pointsEarned = PlayerPrefs.GetInt("XPPoints");

	   for(int i = 0; i < xpPointsText.Length; i++)
	   {
	      xpPointsText[i].text="XP: "+pointsEarned.ToString("N0");
	   }
	}
}
