using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine and the game keep static state, as one program does: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh program with a PlayerPrefs file of its own, driven by the host's typed
/// commands; what it prints is kept in Output.
/// </summary>
public abstract class Launch : IDisposable
{
  readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
  protected readonly StringWriter Output = new StringWriter();

  protected Launch()
  {
    Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
    Console.SetOut(Output);
    GameManager.shooting = false;
    GameManager.fire_agian = true;
    BleedBehavior.BloodAmount = 0;
  }

  protected void Run(string scene, params string[] commands)
  {
    Host.Start(scene);
    Do(commands);
  }

  protected static void Do(params string[] commands)
  {
    foreach (string command in commands) Host.Do(command);
  }

  protected static bool Shown(string name) { return GameObject.Find(name) != null; }

  protected static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }

  public void Dispose() { File.Delete(prefs); }
}
