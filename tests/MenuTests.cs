/*
 * Checks the Menu scene through the host's typed commands: the loading screen, settings saved to
 * PlayerPrefs, mission locks, the exit prompt, panel animations, the list arrows, links, XP labels
 * and the music order. Each test starts with an empty prefs file, so a later Run in the same test
 * is a relaunch that reads what earlier runs saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Launch
{
  static tk2dUIScrollbar Bar(string name) { return GameObject.Find(name).GetComponent<tk2dUIScrollbar>(); }
  static string Sound() { return GameObject.Find("Sound").GetComponent<tk2dClippedSprite>().spriteName; }
  static Animation Panels() { return GameObject.Find("panels").animation; }

  [Fact]
  public void PlayShowsTheLoadingBarThenLevelOne()
  {
    Run("Menu", "tap Play");
    // Just after Play the text reads 25% though the bar's x scale is already 1; level_1 is loaded
    // one second later.
    Assert.Equal("Loading...25%", GameObject.Find("loading text").guiText.text);
    Assert.Equal(1, GameObject.Find("loading bar").transform.localScale.x);
    Do("wait 1");
    Assert.Equal("level_1", Application.loadedLevelName);
    Assert.Equal("MISSION 1:", Text("mission number"));
  }

  [Fact]
  public void OpeningSavesMissingSettingsAndHidesTheLoadingScreen()
  {
    Run("Menu");
    Assert.Equal("SON", Sound());
    Assert.Equal(1, AudioListener.volume);
    Assert.Equal(1, PlayerPrefs.GetInt("volume"));
    // The prefs file starts empty, so these values are defaults the menu saved when it opened.
    Assert.Equal(0.5f, Bar("Sensitivity").Value);
    Assert.Equal(0.5f, PlayerPrefs.GetFloat("sensitivity"));
    Assert.False(Shown("loading background") || Shown("loading bar") || Shown("loading text"));
  }

  [Fact]
  public void LocksOpenOnlyTheFirstMissions()
  {
    // This is saved before Run so the menu reads it on opening: mission 3 stays untappable with
    // its child renderer on, while 2_a and 2_b get enabled colliders and hidden renderers.
    PlayerPrefs.SetInt("locks", 2);
    Run("Menu", "tap 3");
    Assert.Contains("3 is not on screen", Output.ToString());
    Assert.True(GameObject.Find("3").GetComponentInChildren<MeshRenderer>().enabled);
    foreach (string mission in new[] { "2_a", "2_b" })
    {
      Assert.True(GameObject.Find(mission).collider.enabled);
      Assert.False(GameObject.Find(mission).GetComponentInChildren<MeshRenderer>().enabled);
    }
  }

  [Fact]
  public void BackKeyTogglesTheExitPrompt()
  {
    Run("Menu", "key Escape");
    Assert.True(Shown("ExitPopUp"));
    Do("key Escape");
    Assert.False(Shown("ExitPopUp"));
    // ExitNo closes the prompt like a second Escape; only ExitYes prints quit.
    Do("key Escape", "tap ExitNo");
    Assert.False(Shown("ExitPopUp"));
    Do("key Escape", "tap ExitYes");
    Assert.Contains("quit", Output.ToString());
  }

  [Fact]
  public void PanelsOpenAtDoubleSpeedAndCloseBackwardsFromTheEnd()
  {
    Run("Menu", "tap Mission", "tap Mnext");
    AnimationState mission = Panels()["mission"];
    Assert.Equal(2, mission.speed);
    // The back tap flips the speed to -2 and sets time to length, so the panel plays backwards
    // from its end; the list resets to 0, hiding Mprevious.
    Do("wait 0.3", "tap Mback");
    Assert.Equal(-2, mission.speed);
    Assert.Equal(mission.length, mission.time);
    Assert.Equal(0, GameObject.Find("MissionsScrollbar").GetComponent<tk2dUIScrollableArea>().Value);
    Assert.False(Shown("Mprevious"));
    Do("tap Option");
    Assert.Equal("option", Panels().playing);
    Assert.Equal(2, Panels()["option"].speed);
    Do("tap Oback");
    Assert.Equal(-2, Panels()["option"].speed);
    Do("tap Help");
    Assert.True(Shown("screenHelp"));
    // About replaces Help on screen rather than stacking over it.
    Do("tap About");
    Assert.True(Shown("screenAbout"));
    Assert.False(Shown("screenHelp"));
    Assert.Equal(2, Panels()["about"].speed);
    Do("tap Hback");
    Assert.Equal(-2, Panels()["about"].speed);
  }

  [Fact]
  public void ArrowsGlideTheListOneStepAndHideNearTheEnds()
  {
    Run("Menu", "tap Mnext");
    tk2dUIScrollableArea list = GameObject.Find("MissionsScrollbar").GetComponent<tk2dUIScrollableArea>();
    // The arrow glides rather than jumps: right after the tap the list is partway, and 0.2 s later
    // it rests one step on, at 0.25.
    Assert.InRange(list.Value, 0.01f, 0.2f);
    Do("wait 0.2");
    Assert.Equal(0.25f, list.Value);
    Assert.True(Shown("Mprevious"));
    Do("tap Mprevious", "wait 0.2");
    Assert.Equal(0, list.Value);
    Assert.False(Shown("Mprevious"));
    // 0.95 is near the end of the list, so Mnext hides while Mprevious stays.
    Do("slide MissionsScrollbar 0.95");
    Assert.False(Shown("Mnext"));
    Assert.True(Shown("Mprevious"));
  }

  [Fact]
  public void ShareAndRateOpenTheirLinks()
  {
    Run("Menu", "tap Share", "tap Rate");
    Assert.Contains("open URL: https://www.facebook.com/example.studio", Output.ToString());
    Assert.Contains("open URL: market://details?id=com.example.app", Output.ToString());
  }

  [Fact]
  public void SoundToggleIsSavedForTheNextLaunch()
  {
    Run("Menu", "tap Sound");
    Assert.Equal("SOFF", Sound());
    Assert.Equal(0, AudioListener.volume);
    // On relaunch the SOFF state and zero volume come back from prefs.
    Run("Menu");
    Assert.Equal("SOFF", Sound());
    Assert.Equal(0, AudioListener.volume);
    Do("tap Sound");
    Assert.Equal("SON", Sound());
    Assert.Equal(1, PlayerPrefs.GetInt("volume"));
  }

  [Fact]
  public void SensitivityIsSavedAboveZero()
  {
    Run("Menu", "slide Sensitivity 0");
    // A drag to 0 is saved as 0.01, and the relaunched bar shows that value.
    Assert.Equal(0.01f, PlayerPrefs.GetFloat("sensitivity"));
    Run("Menu");
    Assert.Equal(0.01f, Bar("Sensitivity").Value);
    Do("slide Sensitivity 0.7");
    Assert.Equal(0.7f, PlayerPrefs.GetFloat("sensitivity"));
  }

  [Fact]
  public void LabelsShowTheSavedXp()
  {
    Run("Menu");
    Assert.Equal(0, PlayerPrefs.GetInt("XPPoints"));
    // After the first launch saved 0, setting 950 and relaunching shows it on every TextMesh under
    // Leaderboard.
    PlayerPrefs.SetInt("XPPoints", 950);
    Run("Menu");
    Assert.All(GameObject.Find("Leaderboard").GetComponentsInChildren<TextMesh>(), label => Assert.Equal("XP: 950", label.text));
  }

  [Fact]
  public void MusicPlaysTheNextTrackAtEachLaunch()
  {
    string[] played = Enumerable.Range(0, 4).Select(i =>
    {
      Run("Menu");
      AudioSource music = GameObject.Find("music").GetComponent<AudioSource>();
      Assert.True(music.isPlaying);
      return music.clip.name;
    }).ToArray();
    // Four launches sharing one prefs file step through three tracks and wrap back to the first.
    Assert.Equal(new[] { "track 1", "track 2", "track 3", "track 1" }, played);
  }
}
