/*
 * Runs one mission: a start popup, then enemies and spaceships released one at a time from
 * inactive queued objects, along with player health, firing, reload, pause and the win and death
 * popups. Start hides the queued enemies and shows their total. BeginMission, called directly or
 * in place of the tutorial, releases the first wave, and each Rebirth or ShipRebirth call waits
 * and releases the next queued object. nextenemy and nextShip prune dead entries from
 * currentEnemies and currentShips. Either one calls Win when its own queue and both live lists are
 * empty, and Win scores the run and stores XP and unlocked levels in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour 
{
  /// <summary>
  /// Static, so all scripts share one value; Shoot sets it true and release sets it false.
  /// </summary>
  public static bool shooting = false;
  public bool Crouchstatus = false;
  public TextMesh health_Text, Display_Text, misionNrText, misionNameText, missionEnemies, missionpoint;
  [HideInInspector]
  public bool iscrouch = false;
  private bool zoomswitch = false;
  private bool pausestatus = false;
  /// <summary>
  /// Start fills these statics by GameObject.Find on object names; current_weapon is never assigned
  /// in this class and must be set before Shoot, Zoom or reload runs.
  /// </summary>
  public static GameObject current_weapon, playercam, bullet_Text;
  /// <summary>
  /// Queue of inactive enemies built in Start from the BoxColliders under enemy_collector;
  /// nextenemy releases them from index 0 onward.
  /// </summary>
  public List<GameObject> Enemy_list = new List<GameObject>();
  public GameObject enemy_collector, pop_Ups, popUpPause, misioncoml;
  public int mp5ka4_bullet = 200, Hands_STW_25_bullet = 100;
  public  static TextMesh Reload_text;
  bool spaceshipCount=false;
  float health = 100;
  float noOfEnemy = 2;
  float bullets = 100;
  public List<GameObject> SpaceShip = new List<GameObject>();
  public AudioSource re_load;
  public string level_name, missionNo;
  public GameObject StartPop_up;
  public TextMesh mission_name_text, mission_no_text;
  /// <summary>
  /// First-wave enemies: Start deactivates them, and BeginMission activates every one and adds it
  /// to currentEnemies.
  /// </summary>
  public GameObject[] enemy2;
  public Transform healthBar;
  public AudioSource audioEnemiesApproaching;
  public AudioSource audioHealthIsLow;
  /// <summary>
  /// Limits the low-health sound to one play per drop to 20 or below; ArmorPlus clears it once
  /// health climbs above 25.
  /// </summary>
  bool healthLowPlayed;
  [SerializeField] int damage = 10;
  /// <summary>
  /// Minimum seconds between bleed effects, compared against lastDamageTime in DoDamage.
  /// </summary>
  [SerializeField] float damageDelay = 1;
  float missionStartTime;
  public float playerBleedAmount = 0.7f;
  
  public tk2dClippedSprite sou;
  public tk2dUIScrollbar sbar;

  public EasyJoystick joystickRotate;

  float lastDamageTime;

  /// <summary>
  /// Number of queued enemies BeginMission releases at once alongside the first wave.
  /// </summary>
  public int extraEnemiesOnStart = 1;

  /// <summary>
  /// Enemies alive in the scene; dead or destroyed entries are pruned only when nextenemy or
  /// nextShip runs.
  /// </summary>
  List<GEnemy> currentEnemies = new List<GEnemy>();

  List<SpaceshipEnemy> currentShips = new List<SpaceshipEnemy>();
  
  /// <summary>
  /// Static pistol gate: Shoot clears it for the two pistol weapons and pistle sets it back after
  /// half a second.
  /// </summary>
  public static bool fire_agian = true;

  /// <summary>
  /// While the tutorial has not yet played, this calls Tutorial.Run instead of BeginMission; the
  /// start popup is hidden in both cases.
  /// </summary>
  void Begin_Mission_Button()
  {
    if(Tutorial.Instance != null && !Tutorial.Instance.playedAlready)
    {
      Tutorial.Instance.Run();
    }
    else
    {
      BeginMission();
    }

    StartPop_up.SetActive(false);
  }

  public void BeginMission()
  {
    for(int i=0;i<enemy2.Length;i++)
    {
      enemy2[i].SetActive(true);
      currentEnemies.Add(enemy2[i].GetComponent<GEnemy>());
    }

    // The string overload of StartCoroutine passes one argument; false skips the delay, so the
    // first ship appears at once.
    StartCoroutine("nextShip", false);

    // Each call releases one queued enemy with no delay; with extraEnemiesOnStart at 1, one queued
    // enemy joins the first wave.
    for (int i = 0; i < extraEnemiesOnStart; i++)
    {
      StartCoroutine("nextenemy", false);
    }

    audioEnemiesApproaching.Play();
  }
  
  void DoDamage(Collider other)
  {
    // With damageDelay 1, a second call within one second of the last effect does nothing.
    if(Time.time > lastDamageTime + damageDelay)
    {
      BleedBehavior.BloodAmount = playerBleedAmount;
      lastDamageTime = Time.time;
    }
  }

    void Awake()
    {
        // GetInt returns 0 for a missing key, so sound starts off until Sound has stored 1.
        int volume = PlayerPrefs.GetInt("volume");

        if (volume > 0)
        {
            sou.SetSprite("SON");
            AudioListener.volume = 1;
        }
        else 
        {
            sou.SetSprite("SOFF");
            AudioListener.volume = 0;
        }

        // Restores the stored joystick sensitivity; a missing key gives 0.
        sbar.Value = PlayerPrefs.GetFloat("sensitivity");
    }

  void Start() 
  {
    missionStartTime = Time.time;

    StartPop_up.SetActive(true);

    // Indexes 0 and 1 directly, so enemy2 needs at least two entries; any beyond two keep their
    // scene state until BeginMission.
    for(int i = 0;i < 2;i++)   
    {
      enemy2[i].SetActive(false);
    }
    
    mission_no_text.text="MISSION "+missionNo+":"; 
    mission_name_text.text=level_name;
    misionNrText.text="MISSION "+missionNo+":"; 
    misionNameText.text=level_name;
    pop_Ups.SetActive(false);
    misioncoml.SetActive(false);
    playercam = GameObject.Find("Playercam");
    bullet_Text= GameObject.Find("bullet_Text");
    Reload_text=GameObject.Find("Relaod_text").GetComponent<TextMesh>();

    // GetComponentsInChildren also returns a BoxCollider on enemy_collector itself, so each
    // collider found becomes a queued enemy and is hidden until released.
    BoxCollider[] children = enemy_collector.GetComponentsInChildren<BoxCollider>();
    foreach (BoxCollider child in children)
    {
      Enemy_list.Add(child.gameObject);
      child.gameObject.SetActive(false);
    }
    // Win parses this text back as the base of the score, so it must stay a plain integer.
    missionEnemies.text = (Enemy_list.Count + enemy2.Length + SpaceShip.Count).ToString();
  }
  
  void Update() 
  {
    if(Input.GetKeyUp(KeyCode.Escape))
    {
        pause();
    }
  }
  
  public void ShipRebirth()
  {
    StartCoroutine(nextShip(true));
  }
  
  public void RebirthShip()
  {
    StartCoroutine(nextShip(true));
  }
  
  /// <summary>
  /// BeginMission runs this without a wait, and ShipRebirth and RebirthShip run it with a 3 second
  /// wait; it releases the next queued ship, or ends the mission when none are queued and nothing
  /// is alive.
  /// </summary>
  IEnumerator nextShip(bool wait = true) 
  {
    // Walks backwards so RemoveAt does not shift entries that are still to be checked.
    int i = currentShips.Count - 1;
    while(i >= 0)
    {
      if(currentShips[i] == null || currentShips[i].IsDead)
      {
        currentShips.RemoveAt(i);
      }

      i--;
    }

    if(wait)
      yield return new WaitForSeconds(3);
    
    if(SpaceShip.Count>0)
    {
      // Detached before activation, so the ship's transform no longer follows its former parent.
      SpaceShip[0].transform.parent=null;
      SpaceShip[0].SetActive(true);
      currentShips.Add(SpaceShip[0].GetComponent<SpaceshipEnemy>());
      SpaceShip.RemoveAt(0);
    }
    else if(currentEnemies.Count == 0 && currentShips.Count == 0)
    {
      Win();
    }
  }
  
  void Crouch () 
  {    
    // Crouching lowers the camera rig by 0.25 units and starts healing; standing raises it back
    // and stops healing. HealthUpdate takes no health while crouched.
    if (Crouchstatus == false)
    {
      Crouchstatus = true;
      playercam.transform.parent.transform.position = playercam.transform.parent.transform.position - new Vector3(0, 0.25f, 0);
      // Started by name so that StopCoroutine with the same name can end it.
      StartCoroutine("ArmorPlus");
      if(Tutorial.Instance != null && Tutorial.Instance.IsRunning)
      {
        Tutorial.Instance.Crouch();
      }
    }
    else if (Crouchstatus == true)
    {
      Crouchstatus = false;
      playercam.transform.parent.transform.position = playercam.transform.parent.transform.position + new Vector3(0, 0.25f, 0);
      StopCoroutine("ArmorPlus");
    }
  }
  
  /// <summary>
  /// Each call schedules nextenemy with its 2 second wait, then the next queued enemy is released
  /// or the win check runs.
  /// </summary>
  public void Rebirth(string anim_nam)
  {
    StartCoroutine("nextenemy", true);
  }
  
  IEnumerator nextenemy(bool wait = true) 
  {
    int i = currentEnemies.Count - 1;
    while(i >= 0)
    {
      if(currentEnemies[i] == null || currentEnemies[i].IsDead)
      {
        currentEnemies.RemoveAt(i);
      }

      i--;
    }

    if (wait)
    {
      yield return new WaitForSeconds(2);
    }
    
    if (Enemy_list.Count > 0)
    {
      Enemy_list[0].transform.parent = null;
      Enemy_list[0].SetActive(true);
      currentEnemies.Add(Enemy_list[0].GetComponent<GEnemy>());
      Enemy_list.RemoveAt(0);
    }
    else if(currentEnemies.Count <= 0 && currentShips.Count <= 0)
    {
      Win();
    }
  }
  
  void Win()
  {
    // The last kills can each reach the win check; only the first one wins.
    if(misioncoml.activeSelf)
      return;
    // FindObjectsOfType returns only active objects, so this removes live enemies and leaves the
    // still-hidden queued ones.
    GEnemy[] enemies = GameObject.FindObjectsOfType<GEnemy>();
    for(int i = 0;i < enemies.Length; i++)
    {
      Destroy(enemies[i].gameObject);
    }

    pop_Ups.SetActive(false);
    misioncoml.SetActive(true);
    float time = Time.time - missionStartTime;
    int score=0;
    // Score is 100 per enemy minus a time penalty of 10 per second for the first minute, 5 per
    // second in the second, 2 in the third and 1 after that, and the constants make the brackets
    // meet; 20 enemies at 90 seconds give 2000 - (600 + 30*5) = 1250.
    if (time<=60)
      score =Mathf.RoundToInt((int.Parse(missionEnemies.text)*100)-(time*10));
    else if (time<=120)
      score =Mathf.RoundToInt((int.Parse(missionEnemies.text)*100)-(600+(time-60)*5));
    else if (time<=180)
      score =Mathf.RoundToInt((int.Parse(missionEnemies.text)*100)-(900+(time-120)*2));
    else
      score =Mathf.RoundToInt((int.Parse(missionEnemies.text)*100)-(1020+(time-180)));

    // N0 adds thousands separators and drops decimals.
    missionpoint.text = score.ToString("N0");

    if(!PlayerPrefs.HasKey("XPPoints"))
    {
      PlayerPrefs.SetInt("XPPoints", 0);
    }

    // XP accumulates across missions under the key Leaderboard reads.
    PlayerPrefs.SetInt("XPPoints", PlayerPrefs.GetInt("XPPoints") + score);

    int locks = PlayerPrefs.GetInt("locks");
    int level = Application.loadedLevel;
    // Unlocks at most one level per win, only while locks is below the current scene index: locks
    // 2 in scene 3 becomes 3, and replaying scene 2 leaves it at 3.
    if(locks < level)
    {
      locks++;
      PlayerPrefs.SetInt("locks", locks);
    } 
  }
  
  public void HealthUpdate()
  {
    if(Crouchstatus==false)
    {
      // Each call costs one point, so the damage rate is set by how often callers invoke this.
      health--;
      if(health<=0)
      {
        health=0;
        // Freezing time also stalls coroutines that wait in scaled seconds until a scene-loading
        // button resets it.
        Time.timeScale = 0;
        pop_Ups.SetActive(true);
      }

      if(health <= 20 && !healthLowPlayed && !audioHealthIsLow.isPlaying)
      {
        audioHealthIsLow.Play();
        healthLowPlayed = true;
      }

      // With damage 10, reaching 90, 80 and so on down to 10 triggers the bleed effect, further
      // limited by DoDamage to once per damageDelay.
      if(health >= damage && health % damage == 0)
      {
        DoDamage(gameObject.collider);
      }

      health_Text.text=health+"/100";
      // Health stays between 0 and 100, so health/100 scales the bar's x from 0 to 1.
      healthBar.localScale = new Vector3(health/100,healthBar.localScale.y,healthBar.localScale.z);
    }
  }
  
  IEnumerator ArmorPlus() 
  {
    if (Crouchstatus == true)
    {
      // Gains one point per second of scaled time up to 100; Crouch stops it by name when the
      // player stands.
      while(health < 100)
      {    
        yield return new WaitForSeconds(1);
        health++;
        health_Text.text=health+"/100";
        healthBar.localScale = new Vector3(health/100,healthBar.localScale.y,healthBar.localScale.z);

        if(health > 25)
        {
          healthLowPlayed = false;
        }
      }
    }
  }
  
  void Shoot()
  {
    // Pistols fire once per press and then lock for half a second; other weapons keep shooting
    // true until release.
    if(current_weapon.name== "Hands+Deagle" || current_weapon.name == "Muzzle")
    {
      if(fire_agian)
      {
        fire_agian = false;
        shooting = true;
        StartCoroutine(pistle());
      }
    }
    else
    {
      shooting = true;
    }
    if(Tutorial.Instance != null && Tutorial.Instance.IsRunning)
    {
      Tutorial.Instance.Shoot();
    }
  }
  
  void release()
  {
    shooting = false;
  }
  
  void Zoom()
  {
    // Pistols have no zoom; for other weapons, the player camera and current_weapon swap active
    // state on each call.
    if(current_weapon.name!= "Hands+Deagle" && current_weapon.name != "Muzzle")
    {
      if (zoomswitch == false)
      {
        playercam.SetActive(false);
        current_weapon.SetActive(true);
        zoomswitch = true;
      }
      else if (zoomswitch == true)
      {
        playercam.SetActive(true);
        current_weapon.SetActive(false);
        zoomswitch = false;
      }
    }
  }
  
  void pause()
  {
    // After death time stays frozen behind the death popup.
    if(pop_Ups.activeSelf)
      return;
    // Toggles between paused (timeScale 0, pause popup shown) and running.
    if (pausestatus == false)
    {
      pausestatus = true;
      popUpPause.SetActive(true);
      Time.timeScale=0;
    }
    else if (pausestatus == true)
    {
      pausestatus = false;
      popUpPause.SetActive(false);
      Time.timeScale=1;
    }
  }
  
  void reload()
  {
    if(current_weapon.name!= "Hands+Deagle" || current_weapon.name=="Muzzle")
    {
      if (current_weapon.name == "Muzzle")
      {
        // Muzzle magazine holds 20, with counts kept on the parent's WeaponController.
        int mag_deagle = 20, bulet=20;
       
        if (Hands_STW_25_bullet> 0)
        {  
          if (current_weapon.transform.parent.GetComponent<WeaponController>().currentbullet == mag_deagle)
          {
            print("u can have this much only");
          }
          else if (current_weapon.transform.parent.GetComponent<WeaponController>().currentbullet < mag_deagle && current_weapon.transform.parent.GetComponent<WeaponController>().total != 0)
          {
            re_load.Play();
            current_weapon.transform.parent.GetComponent<WeaponController>().RifleReload();
            // Takes what the magazine lacks, capped by the reserve: 15 loaded with a reserve of 3
            // moves 3.
            bulet = Mathf.Min(mag_deagle - current_weapon.transform.parent.GetComponent<WeaponController>().currentbullet, current_weapon.transform.parent.GetComponent<WeaponController>().total);
            mp5ka4_bullet = mp5ka4_bullet - bulet;
            current_weapon.transform.parent.GetComponent<WeaponController>().total = current_weapon.transform.parent.GetComponent<WeaponController>().total - bulet;
            current_weapon.transform.parent.GetComponent<WeaponController>().currentbullet = current_weapon.transform.parent.GetComponent<WeaponController>().currentbullet + bulet;
            // Total divided by the magazine size shows whole magazines left, so 45 shows "2".
            bullet_Text.GetComponent<TextMesh>().text = current_weapon.transform.parent.GetComponent<WeaponController>().currentbullet.ToString() + "/" + current_weapon.transform.parent.GetComponent<WeaponController>().total / mag_deagle;
            Reload_text.text = " ";
          }
        }
      }
      else if (current_weapon.transform.parent.gameObject.name=="Hands+STW-25")
      {
        // STW-25 magazine holds 10; counts come from the parent's move component, while
        // RifleReload is called on its WeaponController.
        int mag_gun = 10, bulet = 0;
        if (Hands_STW_25_bullet> 0)
        {
          if (current_weapon.transform.parent.GetComponent<move>().currentbullet == mag_gun)
          {
            print("u can have this much only");
          }
          else if (current_weapon.transform.parent.GetComponent<move>().currentbullet < mag_gun && current_weapon.transform.parent.GetComponent<move>().total != 0)
          {
            re_load.Play();
            current_weapon.transform.parent.GetComponent<WeaponController>().RifleReload();
            bulet = Mathf.Min(mag_gun - current_weapon.transform.parent.GetComponent<move>().currentbullet, current_weapon.transform.parent.GetComponent<move>().total);
            current_weapon.transform.parent.GetComponent<move>().total = current_weapon.transform.parent.GetComponent<move>().total - bulet;
            current_weapon.transform.parent.GetComponent<move>().currentbullet = current_weapon.transform.parent.GetComponent<move>().currentbullet + bulet;
            // Integer division shows whole magazines left: a total of 25 shows 2.
            bullet_Text.GetComponent<TextMesh>().text = current_weapon.transform.parent.GetComponent<move>().currentbullet.ToString() + "/" + current_weapon.transform.parent.GetComponent<move>().total / mag_gun;
            Reload_text.text = " ";
          }
        }
      }
      else if (current_weapon.transform.parent.gameObject.name=="Hands+MP5KA4")
      {
        // MP5KA4 magazine holds 20, and reloading needs mp5ka4_bullet above 0.
        int mag_no = 20, bulet = 20;
        if (mp5ka4_bullet> 0)
        {
          if (current_weapon.transform.parent.GetComponent<WeaponController>().currentbullet == mag_no)
          {
            print("u can have this much only");
          }
          else if (current_weapon.transform.parent.GetComponent<WeaponController>().currentbullet < mag_no && current_weapon.transform.parent.GetComponent<WeaponController>().total != 0)
          {
            re_load.Play();
            current_weapon.transform.parent.GetComponent<WeaponController>().RifleReload();
            // The magazine is topped up from the reserve. Example: 7 left takes 13 from total and gives 20.
            bulet = Mathf.Min(mag_no - current_weapon.transform.parent.GetComponent<WeaponController>().currentbullet, current_weapon.transform.parent.GetComponent<WeaponController>().total);
            current_weapon.transform.parent.GetComponent<WeaponController>().total = current_weapon.transform.parent.GetComponent<WeaponController>().total - bulet;
            current_weapon.transform.parent.GetComponent<WeaponController>().currentbullet = current_weapon.transform.parent.GetComponent<WeaponController>().currentbullet + bulet;
            // Only the loaded count is shown for this weapon.
            bullet_Text.GetComponent<TextMesh>().text = current_weapon.transform.parent.GetComponent<WeaponController>().currentbullet.ToString();
            Reload_text.text = " ";
          }
        }
      }
    }

    if(Tutorial.Instance != null && Tutorial.Instance.IsRunning)
    {
      Tutorial.Instance.Reload();
    }
  }
  
  private IEnumerator pistle() 
  {
    // Scaled time, so the pistol stays locked while the game is paused.
    yield return new WaitForSeconds(0.5f);
    fire_agian=true;
  }
  
  void Play_Again()
  {
    // timeScale persists across scene loads, so it is reset to 1 before reloading after death or
    // pause.
    Time.timeScale=1;
    Application.LoadLevel(Application.loadedLevel);
  }
  
  void Resume()
  {
    pause();
  }
  
  void nextmission()
  {
    Time.timeScale=1;
    // level_8 is treated as the last mission and leads to the menu scene.
    if(Application.loadedLevelName!="level_8")
    {
      Application.LoadLevel(Application.loadedLevel+1);
    }
    else
    {
      Application.LoadLevel("menu");
    }
  }
  
  void Menu()
  {
    Time.timeScale=1;
    Application.LoadLevel("Menu");
  }
  
  void Sound(tk2dUIItem item)
  {
    // Toggles mute and stores the choice that Awake reads on the next scene load.
    if(AudioListener.volume==1)
    {
      item.GetComponent<tk2dClippedSprite>().SetSprite("SOFF");
      AudioListener.volume = 0;
      PlayerPrefs.SetInt("volume", 0);
    }
    else
    {
      item.GetComponent<tk2dClippedSprite>().SetSprite("SON");
      AudioListener.volume = 1;
      PlayerPrefs.SetInt("volume", 1);
    }
  }
  
  void  Scrollbar()
  {
    float val = sbar.Value;
    // Stored between 0.01 and 1 before joystickRotate.UpdateSpeed runs, so that call sees the new
    // value.
    val = Mathf.Clamp(val, 0.01f, 1);
    PlayerPrefs.SetFloat("sensitivity", val);
    joystickRotate.UpdateSpeed();
  }
}
