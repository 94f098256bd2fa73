using UnityEngine;

/// <summary>
/// Walks the player through shooting, reloading and crouching, one hint at a time, on the first
/// run only. After the last step it is saved as played and the mission begins.
/// </summary>
public class Tutorial : MonoBehaviour
{
  public static Tutorial Instance;
  public GameManager gameManager;
  public TextMesh hint;
  public string[] hints = { "Tap SHOOT to fire", "Tap RELOAD to fill your magazine", "Tap CROUCH to take cover and heal" };
  [HideInInspector]
  public bool playedAlready;
  // The step waiting to be done: 0 shoot, 1 reload, 2 crouch; -1 when not running.
  int step = -1;

  public bool IsRunning
  {
    get { return step >= 0; }
  }

  void Awake()
  {
    Instance = this;
    playedAlready = PlayerPrefs.GetInt("tutorialPlayed") == 1;
    hint.gameObject.SetActive(false);
  }

  public void Run()
  {
    step = 0;
    hint.text = hints[0];
    hint.gameObject.SetActive(true);
  }

  public void Shoot()
  {
    Pass(0);
  }

  public void Reload()
  {
    Pass(1);
  }

  public void Crouch()
  {
    Pass(2);
  }

  void Pass(int done)
  {
    if(step != done)
      return;

    if(step + 1 < hints.Length)
    {
      step++;
      hint.text = hints[step];
    }
    else
    {
      step = -1;
      playedAlready = true;
      PlayerPrefs.SetInt("tutorialPlayed", 1);
      hint.gameObject.SetActive(false);
      gameManager.BeginMission();
    }
  }
}
