/*
 * Runs the game's scripts from the console. Main starts one scene, the first argument or the menu,
 * then reads commands line by line until Engine.quit is set or input ends. Start hands Engine the
 * build list and the Build callback, resets both clocks and queues the scene, which loads during
 * the frame run right after it. Do turns each command into a press, a drag, a key or a wait, then
 * advances frames, and Show prints the active object tree with a status line. Engine calls Build
 * back with a build index: 0 builds the menu, any other index a mission.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The example host: does Unity's part for the game's scripts. It holds the build list, builds
/// the menu and mission scenes from the real classes, runs frames and takes typed commands.
/// </summary>
public static class Host
{
  public static readonly string[] Levels = { "Menu", "level_1", "level_2_a", "level_2_b", "level_3", "level_4", "level_5", "level_6", "level_7", "level_8" };
  /// <summary>
  /// At 30 frames a second, "wait 1" gives 1 / (1/30) = 30 frames.
  /// </summary>
  const float Frame = 1f / 30;

  public static void Main(string[] args)
  {
    // With no argument the game starts at Levels[0], the menu.
    Start(args.Length > 0 ? args[0] : Levels[0]);
    string line;
    while (!Engine.quit && (line = Console.ReadLine()) != null) Do(line);
  }

  /// <summary>A launch: the clock starts at 0 and the named scene loads.</summary>
  public static void Start(string scene)
  {
    Engine.levels = Levels;
    Engine.build = Build;
    Engine.quit = false;
    Engine.time = Engine.realtime = 0;
    Time.timeScale = 1;
    // LoadLevel only marks the scene as pending, and the Frame call that follows loads it.
    Application.LoadLevel(scene);
    Engine.Frame(Frame);
  }

  /// <summary>One typed command; each runs at least one frame.</summary>
  public static void Do(string line)
  {
    string[] w = line.Trim().Split(' ');
    // A command without a second word gets an empty name.
    string name = w.Length > 1 ? w[1] : "";
    int frames = 1;
    switch (w[0])
    {
      case "tap": case "down": case "up":
        tk2dUIItem item = GameObject.FindObjectsOfType<tk2dUIItem>().FirstOrDefault(i => i.name == name);
        // For tap and down, Press gets true as its first argument; for up, it gets true as its
        // second. A missing item or a false return is reported as not on screen.
        if (item == null || !item.Press(w[0] != "up", w[0] == "up")) Console.WriteLine(name + " is not on screen");
        // A tap is held for one frame.
        else if (w[0] == "tap") { Engine.Frame(Frame); item.Press(false, true); }
        break;
      case "slide":
        tk2dUIScrollbar bar = GameObject.FindObjectsOfType<tk2dUIScrollbar>().FirstOrDefault(b => b.name == name);
        if (bar == null) Console.WriteLine(name + " is not on screen");
        else bar.Drag(float.Parse(w[2], CultureInfo.InvariantCulture));
        break;
      case "key": Engine.keyUp = (KeyCode)Enum.Parse(typeof(KeyCode), name); break;
      case "wait": frames = (int)Math.Round(double.Parse(name, CultureInfo.InvariantCulture) / Frame); break;
      case "show": break;
      // Quit returns before any frame runs.
      case "quit": Engine.quit = true; return;
      default: Console.WriteLine("unknown command: " + line); break;
    }
    // This loop stops early if a frame sets Engine.quit, for example through Application.Quit.
    for (int i = 0; i < Math.Max(frames, 1) && !Engine.quit; i++) Engine.Frame(Frame);
    if (w[0] == "show") Show();
  }

  static void Show()
  {
    // The walk starts only from root objects, and each call goes down through that object's
    // children.
    foreach (GameObject go in Engine.objects.ToArray()) if (go.transform.parent == null) Show(go, "");
    EasyJoystick joystick = GameObject.FindObjectsOfType<EasyJoystick>().FirstOrDefault();
    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "time {0:0.##}, timeScale {1}, volume {2}, blood {3}, joystick {4}",
      Time.time, Time.timeScale, AudioListener.volume, BleedBehavior.BloodAmount, joystick == null ? "-" : joystick.speed.ToString(CultureInfo.InvariantCulture)));
  }

  /// <summary>An active object on one line with what a player would see of it, its children under it.</summary>
  static void Show(GameObject go, string indent)
  {
    if (!go.activeSelf) return;
    string line = indent + go.name;
    Transform t = go.transform;
    TextMesh text = go.GetComponent<TextMesh>();
    GUIText guiText = go.guiText;
    tk2dClippedSprite sprite = go.GetComponent<tk2dClippedSprite>();
    Animation anim = go.animation;
    AudioSource sound = go.GetComponent<AudioSource>();
    if (text != null) line += " \"" + text.text + "\"";
    if (guiText != null) line += " \"" + guiText.text + "\"";
    if (sprite != null) line += " sprite " + sprite.spriteName;
    // The scale is printed only when its text differs from the default "(1, 1, 1)".
    if (t.localScale.ToString() != "(1, 1, 1)") line += " scale " + t.localScale;
    // Positions are printed only for the camera rig and the player camera.
    if (go.name == "CameraRig" || go.name == "Playercam") line += " at " + t.position;
    if (anim != null && anim.playing != null) line += " playing " + anim.playing + " at speed " + anim[anim.playing].speed;
    if (sound != null && sound.isPlaying) line += " sound " + sound.clip.name;
    if (go.collider != null && !go.collider.enabled) line += " collider off";
    if (go.GetComponent<MeshRenderer>() != null && !go.GetComponent<MeshRenderer>().enabled) line += " renderer off";
    Console.WriteLine(line);
    foreach (Transform child in t.children.ToArray()) Show(child.gameObject, indent + "  ");
  }

  static void Build(int index)
  {
    if (index == 0) Scenes.Menu();
    else Scenes.Mission(index);
  }
}
