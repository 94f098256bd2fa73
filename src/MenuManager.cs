/*
 * Runs a main menu. Awake hides the loading UI and restores saved volume and sensitivity from
 * PlayerPrefs, and Start unlocks mission entries. click routes each tk2dUIItem by name to screen
 * animations on part, external links, quitting or level loading. Screens open by playing a clip at
 * speed 2 and close by playing the same clip at speed -2 from its end. DisplayLevelToLoad shows
 * the hidden loading UI and fills it from async progress, and SetArrowsState keeps the mission
 * arrows in step with the scroll position.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class MenuManager : MonoBehaviour {
	public GameObject part ;
	public GameObject ExitPopUp;
	public GameObject screenAbout;
	public GameObject screenHelp;
	public tk2dClippedSprite sou;
	public tk2dUIScrollbar sbar;
	public static float scbarVal;
	public GameObject background;
	public GameObject text;
	public GameObject progressbar;
	private string loadlevelname;
	private int loadProgress;
	private float progressBarWidthInit;
	public tk2dUIScrollableArea missionsScrollArea;
	public GameObject missionsArrowPrev;
	public GameObject missionsArrowNext;
	public List<GameObject> missions = new List<GameObject>();
	public string androidAppBundleForRate = "com.example.app";
	public string iosAppIdForRate = "000000000";
	public string fbLikeLink = "https://www.facebook.com/example.studio";
	public float missionsScrollItemPerc = 0.25f;
	public float missionsScrollSpeed = 0.2f;
	public static int volume=1;

	void Awake ()
	{
	// Caches the bar's full x scale before any load shrinks it, since DisplayLevelToLoad
	// multiplies progress by this width.
	progressBarWidthInit = progressbar.transform.localScale.x;
	background.SetActive(false);
	progressbar.SetActive(false);
	text.SetActive(false);


		// On first run volume 1 is stored, so sound starts on.
		if (!PlayerPrefs.HasKey("volume")){
						PlayerPrefs.SetInt("volume",1); }
		volume = PlayerPrefs.GetInt("volume");
 
	// Matches the toggle sprite and the global listener volume to the saved state.
	if (volume > 0) {
			sou.SetSprite("SON");
			AudioListener.volume = 1f ;
		
		} else {
			sou.SetSprite("SOFF");
			AudioListener.volume = 0f ;
		}
	

		// Without a saved sensitivity, the slider starts at 0.5 and that value is saved; scbarVal
		// is set only when a saved value exists.
		if (PlayerPrefs.HasKey ("sensitivity")) {
		scbarVal = PlayerPrefs.GetFloat("sensitivity");
		sbar.Value = scbarVal;
						} else {
								sbar.Value = 0.5f;
						PlayerPrefs.SetFloat ("sensitivity", 0.5f);
								
						}
		
	 
	}

	
		void Start (){
		// "locks" counts unlocked missions after the first. With 2, missions[1] and missions[2]
		// get colliders enabled and their child Rigidbody's mesh renderer hidden, so the list
		// needs at least locks+1 entries.
		for (int i =0; i <PlayerPrefs.GetInt("locks"); i++) {
				missions[i+1].collider.enabled = true;
				missions[i+1].GetComponentInChildren<Rigidbody>().GetComponent<MeshRenderer>().enabled = false;
			}

		
	}

	void Update(){
		// Escape toggles the exit popup, so a second press closes it.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (ExitPopUp.activeSelf){
					ExitPopUp.SetActive(false);
				}else {
					ExitPopUp.SetActive(true);
				}
			}
		}

	private void sound(tk2dUIItem item){
		// Flips between 1 and 0, updating the item's sprite, the listener volume and the saved
		// pref together.
		if (volume == 1) {
			item.GetComponent <tk2dClippedSprite>().SetSprite("SOFF");
			volume = 0;
			AudioListener.volume = 0f;
				PlayerPrefs.SetInt("volume",volume);
			}else{
			item.GetComponent <tk2dClippedSprite>().SetSprite("SON");
			volume = 1;
			AudioListener.volume = 1f ;	
				PlayerPrefs.SetInt("volume",volume);	
			}
	}

	private void scrollbar(){
		float scaleValue = sbar.Value;
		// Only the saved value is clamped to 0.01..1; the slider keeps its own value.
		scaleValue = Mathf.Clamp(scaleValue, 0.01f, 1f);
		PlayerPrefs.SetFloat("sensitivity", scaleValue);
	}

	private void play(){
		StartCoroutine(DisplayLevelToLoad("level_1"));
		
	}

	private void about (){
		part.animation["about"].speed = 2;
		part.animation.Play("about");
	}

	private void click(tk2dUIItem getClickeditem){
		// Dispatches on the clicked GameObject's name; names with no case do nothing.
		switch(getClickeditem.name)
				{
				case "Mission":
						
						part.animation["mission"].speed = 2;
						part.animation.Play("mission");
						break;
				case "Mback":
						// Resets the mission list to its start and sets the arrows for position 0
						// before closing.
						missionsScrollArea.SetScrollPercentWithoutEvent(0);
						missionsArrowPrev.SetActive(false);
						missionsArrowNext.SetActive(true);
						// Negative speed with time set to the clip length plays "mission" backward
						// from its end, undoing the opening; Oback, Aback and Hback use the same
						// pattern.
						part.animation["mission"].speed = -2;
						part.animation["mission"].time = part.animation["mission"].length;
						part.animation.Play("mission");
						break;
				case "Mprevious":
						// Stopping by name first keeps two scroll coroutines from driving the
						// value at once; the string form of StartCoroutine is what
						// StopCoroutine(string) can find.
						StopCoroutine("MissionsScroll");
						StartCoroutine("MissionsScroll", false);
						break;
				case "Mnext":
						StopCoroutine("MissionsScroll");
						StartCoroutine("MissionsScroll", true);
						break;
				case "Option":
						part.animation["option"].speed = 2;
						part.animation.Play("option");
						break;
				case "Oback":
						part.animation["option"].speed = -2;
						part.animation["option"].time = part.animation["option"].length;
						part.animation.Play("option");
						break;
				case "About":
						// About and Help share the "about" animation and differ only in which
						// screen is active.
						screenHelp.SetActive(false);
						screenAbout.SetActive(true);
						part.animation["about"].speed = 2;
						part.animation.Play("about");
						break;
				case "Aback":
						part.animation["about"].speed = -2;
						part.animation["about"].time = part.animation["about"].length;
						part.animation.Play("about");
						break;
				case "Help":
						screenAbout.SetActive(false);
						screenHelp.SetActive(true);
						part.animation["about"].speed = 2;
						part.animation.Play("about");
						break;
				case "Hback":
						part.animation["about"].speed = -2;
						part.animation["about"].time = part.animation["about"].length;
						part.animation.Play("about");
						break;
				case "Share":
						Application.OpenURL(fbLikeLink);
						break;
				case "Rate":
						// Builds an Android market URL from androidAppBundleForRate.
						string androidToRateUrl = "market://details?id=" + androidAppBundleForRate;
						Application.OpenURL(androidToRateUrl);
						break;
				case "ExitYes":
						Application.Quit();
						break;
				case "ExitNo":
						ExitPopUp.SetActive(false);
						break;
				case "Play":
						StartCoroutine(DisplayLevelToLoad("level_1"));
						break;
				case "1":
					StartCoroutine(DisplayLevelToLoad("level_1"));
					break;
				case "2_a":
						StartCoroutine(DisplayLevelToLoad("level_2_a"));
						break;
				case "2_b":
						StartCoroutine(DisplayLevelToLoad("level_2_b"));
						break;
				case "3":
						StartCoroutine(DisplayLevelToLoad("level_3"));
						break;
				case "4":
						StartCoroutine(DisplayLevelToLoad("level_4"));
						break;
				case "5":
						StartCoroutine(DisplayLevelToLoad("level_5"));
						break;
				case "6":
						StartCoroutine(DisplayLevelToLoad("level_6"));
						break;
				case "7":
						StartCoroutine(DisplayLevelToLoad("level_7"));
						break;
				case "8":
						StartCoroutine(DisplayLevelToLoad("level_8"));
						break;
				}
	}

	private void MissionsScrollbar(){
		SetArrowsState();
	}

	private IEnumerator MissionsScroll(bool next){
		float startTime = Time.time;
		float startValue = missionsScrollArea.Value;
		
		// Next snaps to the boundary above: with item 0.25 and value 0.3, (floor(1.2)+1)*0.25
		// gives 0.5, while previous uses ceil-1 and gives 0.25. From exactly 0.5 they give 0.75
		// and 0.25.
		float finalDest = (Mathf.Floor(missionsScrollArea.Value/missionsScrollItemPerc)+1) * missionsScrollItemPerc;
		if (!next)
			finalDest = (Mathf.Ceil(missionsScrollArea.Value/missionsScrollItemPerc)-1) * missionsScrollItemPerc;
		// journey is elapsed time over missionsScrollSpeed and reaches 1 after that many seconds;
		// the set after the loop lands exactly on the target.
		float journey = (Time.time - startTime)/missionsScrollSpeed;
		while(journey <= 1){
			missionsScrollArea.SetScrollPercentWithoutEvent(Mathf.Lerp(startValue, finalDest, journey));
			yield return null;
			journey = (Time.time - startTime)/missionsScrollSpeed;
		}
		missionsScrollArea.SetScrollPercentWithoutEvent(finalDest);
		SetArrowsState();
	}

	private void SetArrowsState(){
		// Each arrow hides within 0.1 of its end of the scroll range.
		if (missionsScrollArea.Value < 0.1f){
			missionsArrowPrev.SetActive(false);
		}else{
			missionsArrowPrev.SetActive(true);
		}
		
		if (missionsScrollArea.Value > 0.9f){
			missionsArrowNext.SetActive(false);
		}else{
			missionsArrowNext.SetActive(true);
		}
	}

	private IEnumerator DisplayLevelToLoad(string level){
		background.SetActive(true);
		progressbar.SetActive(true);
		text.SetActive(true);
		// Zero width so the bar grows from empty.
		progressbar.transform.localScale = new Vector3(0, progressbar.transform.localScale.y, progressbar.transform.localScale.z);
		text.guiText.text = "Loading...0%";
		
		AsyncOperation async = Application.LoadLevelAsync(level);		
		while(!async.isDone)
		{
			// Progress 0.45, for example, shows "Loading...45%" and a bar at 0.45 of its initial
			// width.
			loadProgress = (int)(async.progress * 100);
			progressbar.transform.localScale = new Vector3(async.progress* progressBarWidthInit, progressbar.transform.localScale.y, progressbar.transform.localScale.z);
			text.guiText.text = "Loading..." + loadProgress + "%";
			yield return null;		
		}
	}
}
