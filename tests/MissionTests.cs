/*
 * Plays mission scenes through the host's typed commands and checks the game's rules: the opening
 * panel and saved settings, the first-run tutorial, enemy waves, damage and healing, each weapon's
 * firing and reloading, zoom, pause, scoring, XP, unlocking and the end buttons. Begin marks the
 * tutorial as played before running, Shots pairs each tap with half a second, and Clear fires and
 * reloads until the mission is complete.
 */
using UnityEngine;
using Xunit;

public class MissionTests : Launch
{
  static GameManager Game() { return GameObject.FindObjectsOfType<GameManager>()[0]; }
  static float RigHeight() { return GameObject.Find("CameraRig").transform.position.y; }
  static AudioSource Sound(string name) { return GameObject.Find(name).GetComponent<AudioSource>(); }

  /// <summary>A later run: the tutorial was played, so Begin starts the mission.</summary>
  void Begin(string level)
  {
    PlayerPrefs.SetInt("tutorialPlayed", 1);
    Run(level, "tap Begin");
  }

  static void Shots(int count)
  {
    for (int i = 0; i < count; i++) Do("tap Shoot", "wait 0.5");
  }

  /// <summary>Shoots everything down, reloading as it goes, until the mission is complete.</summary>
  static void Clear()
  {
    // At most 60 rounds, 30 s of game time, so a mission that never completes ends the loop
    // instead of hanging; the check runs before each round.
    for (int i = 0; i < 60 && !Shown("misioncoml"); i++) Do("tap Shoot", "tap Reload", "wait 0.5");
  }

  [Fact]
  public void OpeningShowsTheMissionAndAppliesSavedSettings()
  {
    PlayerPrefs.SetInt("volume", 1);
    PlayerPrefs.SetFloat("sensitivity", 0.4f);
    Run("level_2_b");
    // level_2_b is mission 3, and the saved sensitivity 0.4 sets the rotate joystick speed to 40,
    // a hundred times the value.
    Assert.Equal("MISSION 3:", Text("mission number"));
    Assert.Equal("level_2_b", Text("mission name"));
    Assert.Equal("6", Text("enemy total"));
    Assert.Equal("SON", Game().sou.spriteName);
    Assert.Equal(1, AudioListener.volume);
    Assert.Equal(0.4f, Game().sbar.Value);
    Assert.Equal(40, Game().joystickRotate.speed);
  }

  [Fact]
  public void FirstRunTeachesShootReloadCrouchInOrderThenBegins()
  {
    Run("level_1", "tap Begin");
    string[] hints = Tutorial.Instance.hints;
    Assert.False(Shown("StartPop_up"));
    Assert.Equal(hints[0], Text("hint"));
    // Taps out of order leave the first hint: only Shoot, then Reload, then Crouch advance it, and
    // enemies appear only after the last step.
    Do("tap Reload", "tap Crouch", "tap Crouch");
    Assert.Equal(hints[0], Text("hint"));
    Do("tap Shoot");
    Assert.Equal(hints[1], Text("hint"));
    Do("tap Reload");
    Assert.Equal(hints[2], Text("hint"));
    Assert.False(Shown("enemy 1"));
    Do("tap Crouch");
    Assert.False(Shown("hint"));
    Assert.True(Shown("enemy 1"));
    // The second run shows no hint, so finishing the tutorial was saved.
    Run("level_1", "tap Begin");
    Assert.False(Shown("hint"));
    Assert.True(Shown("enemy 1"));
  }

  [Fact]
  public void WavesBringTheNextEnemyTwoSecondsAfterAKill()
  {
    Begin("level_1");
    Assert.True(Shown("enemy 1") && Shown("enemy 2") && Shown("enemy 3") && Shown("ship"));
    Assert.False(Shown("enemy 4"));
    Assert.True(Sound("enemies approaching").isPlaying);
    Shots(2);
    Assert.True(Shown("enemy 1"));
    Shots(1);
    Assert.False(Shown("enemy 1"));
    // Enemy 1 takes three hits. After the kill Shots has already waited 0.5 s, so 0.5 + 1.3 = 1.8
    // s is too soon and 2.1 s brings enemy 4.
    Do("wait 1.3");
    Assert.False(Shown("enemy 4"));
    Do("wait 0.3");
    Assert.True(Shown("enemy 4"));
  }

  [Fact]
  public void AttacksCostHealthBleedWarnOnceAndStopTimeAtZero()
  {
    Begin("level_1");
    Do("wait 3.1");
    // At 3.1 s nine points are gone, and the bar's x scale is health over 100, 0.91; bleeding
    // shows only a second later.
    Assert.Equal("91/100", Text("health_Text"));
    Assert.Equal(0.91f, Game().healthBar.localScale.x, 3);
    Assert.Equal(0, BleedBehavior.BloodAmount);
    Do("wait 1");
    Assert.Equal(0.7f, BleedBehavior.BloodAmount);
    Do("wait 23");
    Assert.Equal("19/100", Text("health_Text"));
    Assert.True(Sound("health is low").isPlaying);
    // The low-health sound that started by 19 is over 3 s later, and by 34.1 s health is 0, time
    // stops and pop_Ups shows.
    Do("wait 3");
    Assert.False(Sound("health is low").isPlaying);
    Do("wait 4");
    Assert.Equal("0/100", Text("health_Text"));
    Assert.Equal(0, Time.timeScale);
    Assert.True(Shown("pop_Ups"));
  }

  [Fact]
  public void CrouchLowersTheRigAndHealsWithoutDamageUntilStanding()
  {
    Begin("level_1");
    Do("wait 3.1", "tap Crouch");
    // Crouched at 91 from 3.1 s, the rig drops to 0.75 and two seconds bring health up to 93; one
    // standing second then takes it down to 90.
    Assert.Equal(0.75f, RigHeight());
    Do("wait 2");
    Assert.Equal("93/100", Text("health_Text"));
    Do("tap Crouch", "wait 1");
    Assert.Equal(1, RigHeight());
    Assert.Equal("90/100", Text("health_Text"));
  }

  [Fact]
  public void HoldingShootFiresUntilReleasedOrEmpty()
  {
    Begin("level_2_a");
    Do("down Shoot", "wait 0.5");
    Assert.True(Shown("muzzle flash"));
    Assert.False(Shown("enemy 1"));
    // Releasing stops fire at once: the count holds over the next 0.5 s and the flash hides. Held
    // for 3 s, the magazine empties and the reload label appears.
    Do("up Shoot");
    string left = Text("bullet_Text");
    Do("wait 0.5");
    Assert.Equal(left, Text("bullet_Text"));
    Assert.False(Shown("muzzle flash"));
    Do("down Shoot", "wait 3");
    Assert.Equal("0/5", Text("bullet_Text"));
    Assert.Equal("RELOAD", Text("Relaod_text"));
  }

  [Fact]
  public void ThePistolFiresOnceATapAndTwinGunsTakeTurns()
  {
    Begin("level_1");
    Do("tap Shoot");
    // A tap fires one round. The figure after the slash matches whole magazines in reserve: 60
    // rounds of 20 give 3, and the 59 left after the reload below give 2.
    Assert.Equal("19/3", Text("bullet_Text"));
    Begin("level_2_b");
    Shots(1);
    // The twin guns alternate, gun 2 first; three shots leave 7 of 10, and 40 in reserve give 4.
    Assert.Equal("Shoot", GameObject.Find("gun 2").animation.playing);
    Shots(1);
    Assert.Equal("Shoot", GameObject.Find("gun 1").animation.playing);
    Shots(1);
    Assert.Equal("Shoot", GameObject.Find("gun 2").animation.playing);
    Assert.Equal("7/4", Text("bullet_Text"));
    // Three enemies fall in nine shots; both guns then hit the ship before the next enemy comes.
    Begin("level_2_b");
    Do("down Shoot", "wait 1.4", "tap Reload", "wait 0.6");
    Assert.False(Shown("ship"));
  }

  [Fact]
  public void ReloadTopsUpTheMagazineFromTheReserve()
  {
    Begin("level_2_a");
    Shots(7);
    Do("tap Reload");
    // Seven shots and a reload take 7 from a reserve of 100, leaving 93; this gun's label shows
    // the magazine alone.
    WeaponController gun = GameObject.Find("Hands+MP5KA4").GetComponent<WeaponController>();
    Assert.Equal(20, gun.currentbullet);
    Assert.Equal(93, gun.total);
    Assert.Equal("20", Text("bullet_Text"));
    Assert.Equal(" ", Text("Relaod_text"));
    Assert.True(Game().re_load.isPlaying);
    Assert.Equal("Reload", gun.gameObject.animation.playing);
    Do("tap Reload");
    Assert.Contains("u can have this much only", Output.ToString());
    // 93 in reserve: four full magazines, then the last 13.
    for (int i = 0; i < 5; i++) Do("down Shoot", "wait 3", "up Shoot", "tap Reload");
    Assert.Equal(13, gun.currentbullet);
    Assert.Equal(0, gun.total);
  }

  [Fact]
  public void ReloadBranchesOfThePistolAndTheTwinGuns()
  {
    Begin("level_1");
    Shots(1);
    Do("tap Reload");
    Assert.Equal("20/2", Text("bullet_Text"));
    Assert.Equal(59, GameObject.Find("Hands+Deagle").GetComponent<WeaponController>().total);
    Begin("level_2_b");
    Shots(7);
    Do("tap Reload");
    // Refilling the seven fired rounds from a reserve of 40 leaves 33, shown as 10/3.
    move guns = GameObject.Find("Hands+STW-25").GetComponent<move>();
    Assert.Equal(10, guns.currentbullet);
    Assert.Equal(33, guns.total);
    Assert.Equal("10/3", Text("bullet_Text"));
    // 33 in reserve: three full magazines, then the last 3.
    for (int i = 0; i < 4; i++) Do("down Shoot", "wait 1.5", "up Shoot", "tap Reload");
    Assert.Equal(3, guns.currentbullet);
    Assert.Equal(0, guns.total);
  }

  [Fact]
  public void ZoomSwapsToTheScopeExceptOnPistols()
  {
    Begin("level_2_a");
    Do("tap Zoom");
    // Zoom swaps Playercam for the scope view and back; the pistol in level_1 keeps Playercam.
    Assert.False(Shown("Playercam"));
    Assert.True(Shown("scope view"));
    Do("tap Zoom");
    Assert.True(Shown("Playercam"));
    Assert.False(Shown("scope view"));
    Begin("level_1");
    Do("tap Zoom");
    Assert.True(Shown("Playercam"));
  }

  [Fact]
  public void PauseFreezesTimeUntilResumed()
  {
    Begin("level_1");
    Do("key Escape");
    Assert.True(Shown("popUpPause"));
    float frozen = Time.time;
    Do("wait 2");
    // Game time stays frozen while paused, so no damage lands in these 2 s; unpaused, 3.1 s
    // already cost nine points.
    Assert.Equal(frozen, Time.time);
    Assert.Equal("100/100", Text("health_Text"));
    Do("key Escape");
    Assert.False(Shown("popUpPause"));
    Assert.Equal(1, Time.timeScale);
    Do("tap Pause");
    Assert.Equal(0, Time.timeScale);
    Do("tap Resume");
    Assert.Equal(1, Time.timeScale);
  }

  [Fact]
  public void WinScoresAddsXpAndUnlocksTheNextMission()
  {
    PlayerPrefs.SetInt("XPPoints", 100);
    Begin("level_1");
    Shots(20);
    // The ship falls last; the win check follows 3 s after it.
    Do("wait 2.3");
    // The ship fell at the last tap, then Shots waited 0.5 s: 0.5 + 2.3 = 2.8 s is before the 3 s
    // check, and 3.1 s is after it. 100 XP plus the score of 461 saves 561.
    Assert.False(Shown("misioncoml"));
    Do("wait 0.3");
    Assert.True(Shown("misioncoml"));
    Assert.Equal("461", Text("score"));
    Assert.Equal(561, PlayerPrefs.GetInt("XPPoints"));
    Assert.Equal(1, PlayerPrefs.GetInt("locks"));
    // The last two enemies fall within 2 s of each other: the win still counts once.
    Begin("level_2_a");
    Do("down Shoot", "wait 2.1", "up Shoot", "tap Reload", "down Shoot", "wait 1.2", "up Shoot", "wait 3");
    // The second win adds its score to 561 just once.
    Assert.Equal(561 + int.Parse(Text("score")), PlayerPrefs.GetInt("XPPoints"));
  }

  [Fact]
  public void ScoreLosesLessPerSecondAsTheMissionDragsOn()
  {
    string[] scores = { "461", "-69", "-328", "-434" };
    PlayerPrefs.SetInt("tutorialPlayed", 1);
    for (int band = 0; band < 4; band++)
    {
      // Each band waits 60 s longer before Begin, and the score falls by less each minute: 530 in
      // the first, 259 in the second, 106 in the third.
      Run("level_1", "wait " + band * 60, "tap Begin");
      Shots(20);
      Do("wait 3");
      Assert.Equal(scores[band], Text("score"));
    }
  }

  [Fact]
  public void AMissionUnlocksOnlyOnceAndOnlyItsNext()
  {
    PlayerPrefs.SetInt("locks", 1);
    Begin("level_3");
    Clear();
    Assert.Equal(2, PlayerPrefs.GetInt("locks"));
    Do("tap Play_Again", "tap Begin");
    Clear();
    Assert.Equal(3, PlayerPrefs.GetInt("locks"));
    Begin("level_1");
    Clear();
    Assert.Equal(3, PlayerPrefs.GetInt("locks"));
  }

  [Fact]
  public void AfterTheMissionEachButtonLoadsWithTimeRunning()
  {
    Begin("level_1");
    // 40 s is past the 34.1 s by which the attacks drain health to 0 and stop time; Play_Again
    // reloads the level with time at 1 again.
    Do("wait 40", "tap Play_Again");
    Assert.Equal("level_1", Application.loadedLevelName);
    Assert.Equal(1, Time.timeScale);
    Do("key Escape", "tap Menu");
    Assert.Equal("Menu", Application.loadedLevelName);
    Assert.Equal(1, Time.timeScale);
    Begin("level_1");
    Clear();
    Do("tap Next");
    Assert.Equal("level_2_a", Application.loadedLevelName);
    Begin("level_8");
    Clear();
    // After level_8, Next loads the Menu instead of a level.
    Do("tap Next");
    Assert.Equal("Menu", Application.loadedLevelName);
  }

  [Fact]
  public void SoundAndSensitivityInThePausePopupAreSaved()
  {
    Begin("level_1");
    Do("key Escape", "tap Sound");
    Assert.Equal("SON", Game().sou.spriteName);
    Assert.Equal(1, AudioListener.volume);
    Assert.Equal(1, PlayerPrefs.GetInt("volume"));
    Do("tap Sound", "slide Sensitivity 0.8");
    Assert.Equal("SOFF", Game().sou.spriteName);
    Assert.Equal(0, PlayerPrefs.GetInt("volume"));
    Assert.Equal(0.8f, PlayerPrefs.GetFloat("sensitivity"));
    // 0.8 becomes a joystick speed of 80, the same hundredfold as 0.4 and 40 at opening.
    Assert.Equal(80, Game().joystickRotate.speed);
  }

  [Fact]
  public void CameraBobsSmoothlyAboutItsRestPosition()
  {
    Run("level_1");
    Transform cam = GameObject.Find("Playercam").transform;
    float last = cam.position.y;
    // One bob lasts 2π/0.18 s: a quarter of it is 262 frames.
    for (int frame = 0; frame < 262; frame++)
    {
      Do("wait 0");
      // Each wait 0 is one frame: 262 frames over a quarter bob of about 8.73 s is about 1/30 s
      // each, and y may move at most 0.002 per frame.
      Assert.InRange(cam.position.y - last, -0.002f, 0.002f);
      last = cam.position.y;
    }
    // A quarter bob in, the camera is near 1.2; half a bob (π/0.18 ≈ 17.45 s) later it is near
    // 0.8, so it swings 0.2 either side of 1.0.
    Assert.InRange(last, 1.19f, 1.2f);
    Do("wait 17.5");
    Assert.InRange(cam.position.y, 0.8f, 0.81f);
  }
}
