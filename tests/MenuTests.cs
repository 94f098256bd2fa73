using UnityEngine;
using Xunit;

public class MenuTests : Launch
{
  [Fact]
  public void PlayShowsTheLoadingBarThenLevelOne()
  {
    Run("Menu", "tap Play");
    Assert.Equal("Loading...25%", GameObject.Find("loading text").guiText.text);
    Assert.Equal(1, GameObject.Find("loading bar").transform.localScale.x);
    Do("wait 1");
    Assert.Equal("level_1", Application.loadedLevelName);
    Assert.Equal("MISSION 1:", Text("mission number"));
  }
}
