/*
 * Builds each scene's objects in code and fills in the public fields that the scripts read. Menu
 * makes a MenuManager root and gives it buttons whose messages go to that root, the mission
 * buttons, an exit popup, a loading screen, a leaderboard and music. Mission takes the build
 * index: it names the level, picks one of three weapons, and lays out the HUD, the popups, the
 * enemies along the z axis in front of the camera rig, the tutorial, the joystick and the sounds.
 * The private helpers each make a named object under an optional parent and add one component.
 * Both builders run while Engine.building is set, so SetActive wakes nothing; Engine awakes the
 * active tree after the builder returns.
 */
using UnityEngine;

/// <summary>
/// The scenes of the build list, built in code: the menu, and one mission builder for every level.
/// Each wires the fields that its scripts read, as the scene files would.
/// </summary>
public static class Scenes
{
  public static void Menu()
  {
    GameObject root = Make("MenuManager");
    MenuManager menu = root.AddComponent<MenuManager>();
    // Most of the menu's buttons and screens hang under this panels object.
    menu.part = Make("panels");
    menu.part.AddComponent<Animation>();
    foreach (string b in new[] { "Mission", "Mback", "Option", "Oback", "About", "Aback", "Help", "Hback", "Share", "Rate", "Play" })
      Button(b, menu.part, root, "click");
    menu.screenAbout = Make("screenAbout", menu.part, false);
    menu.screenHelp = Make("screenHelp", menu.part, false);
    menu.sou = Sprite(Button("Sound", menu.part, root, "sound"));
    menu.sbar = Bar<tk2dUIScrollbar>("Sensitivity", menu.part, root, "scrollbar");
    menu.missionsScrollArea = Bar<tk2dUIScrollableArea>("MissionsScrollbar", menu.part, root, "MissionsScrollbar");
    menu.missionsArrowPrev = Button("Mprevious", menu.part, root, "click").gameObject;
    // The previous-arrow starts hidden. Because building is set, this SetActive call wakes
    // nothing.
    menu.missionsArrowPrev.SetActive(false);
    menu.missionsArrowNext = Button("Mnext", menu.part, root, "click").gameObject;
    // Each mission button from 2_a on starts locked: collider off, a lock shown over it.
    foreach (string n in new[] { "1", "2_a", "2_b", "3", "4", "5", "6", "7", "8" })
    {
      GameObject mission = Button(n, menu.missionsScrollArea.gameObject, root, "click").gameObject;
      mission.AddComponent<BoxCollider>().enabled = n == "1";
      if (n != "1")
      {
        GameObject lockSign = Make("lock", mission);
        lockSign.AddComponent<Rigidbody>();
        lockSign.AddComponent<MeshRenderer>();
      }
      menu.missions.Add(mission);
    }
    // With a null parent the popup is a root object. It starts inactive, so its two buttons are
    // inactive in the hierarchy and the host's tap cannot find them until the popup is shown.
    menu.ExitPopUp = Make("ExitPopUp", null, false);
    Button("ExitYes", menu.ExitPopUp, root, "click");
    Button("ExitNo", menu.ExitPopUp, root, "click");
    menu.background = Make("loading background");
    menu.progressbar = Make("loading bar");
    // This scale differs from (1, 1, 1), so Host.Show prints it.
    menu.progressbar.transform.localScale = new Vector3(4, 1, 1);
    menu.text = Make("loading text");
    menu.text.AddComponent<GUIText>();
    GameObject board = Make("Leaderboard");
    // Both TextMeshes are named "XP label".
    board.AddComponent<Leaderboard>().xpPointsText = new[] { Text("XP label", board), Text("XP label", board) };
    GameObject music = Make("music");
    // Because of playOnAwake, Engine.Frame plays this source in the scene's first frame, after
    // Start.
    music.AddComponent<AudioSource>().playOnAwake = true;
    MultipleAudio tracks = music.AddComponent<MultipleAudio>();
    tracks.prefKey = "music";
    // Each track is given a length of 150, the same second argument that Sound passes as a clip
    // length.
    tracks.audioClips = new[] { new AudioClip("track 1", 150), new AudioClip("track 2", 150), new AudioClip("track 3", 150) };
  }

  public static void Mission(int index)
  {
    GameObject root = Make("GameManager");
    GameManager game = root.AddComponent<GameManager>();
    // Index 1 gives "level_1" and missionNo "1"; index 3 gives "level_2_b" and missionNo "3".
    game.level_name = Host.Levels[index];
    game.missionNo = index.ToString();

    GameObject rig = Make("CameraRig");
    // Make puts the crosshair at the rig's position, (0, 1, 0), and the stub Transform's forward
    // is (0, 0, 1). Its ray therefore runs along z at the height where Enemy places every enemy.
    rig.transform.position = new Vector3(0, 1, 0);
    GameObject cam = Make("Playercam", rig);
    cam.AddComponent<HeadBobber>();
    cam.AddComponent<BleedBehavior>();
    Transform crosshair = Make("crosshair", rig).transform;

    // The weapon by build index: Hands+Deagle, Hands+MP5KA4, Hands+STW-25 in turn.
    int kind = (index - 1) % 3;
    // Index 1 gives Deagle (kind 0), index 2 gives MP5KA4, index 3 gives STW-25, and index 4 gives
    // Deagle again.
    GameObject weapon = Make(new[] { "Hands+Deagle", "Hands+MP5KA4", "Hands+STW-25" }[kind], rig);
    weapon.AddComponent<Animation>();
    WeaponController controller = weapon.AddComponent<WeaponController>();
    controller.crosshair = crosshair;
    controller.sound = Sound("gunshot", 0.2f, weapon);
    // On the pistol, view and muzzle are the same inactive "Muzzle" object. The other guns get an
    // inactive scope view and a separate inactive muzzle flash.
    controller.view = Make(kind == 0 ? "Muzzle" : "scope view", weapon, false);
    controller.muzzle = kind == 0 ? controller.view : Make("muzzle flash", weapon, false);
    if (kind == 0)
    {
      // The pistol fires at most once per 0.5 seconds and holds 60 in reserve, instead of
      // WeaponController's defaults of 0.1 and 100.
      controller.fireRate = 0.5f;
      controller.total = 60;
    }
    // This uses integer division: the pistol shows "20/3" (60 / 20) and the MP5KA4 shows "20/5"
    // (100 / 20).
    string ammo = controller.currentbullet + "/" + controller.total / 20;
    if (kind == 2)
    {
      // Engine.Frame skips disabled behaviours, so move does the firing instead. Engine.Wake still
      // calls the controller's Awake, which sets GameManager.current_weapon to the scope view.
      controller.enabled = false;
      move guns = weapon.AddComponent<move>();
      guns.Gun1 = Make("gun 1", weapon);
      guns.Gun2 = Make("gun 2", weapon);
      guns.Gun1.AddComponent<Animation>();
      guns.Gun2.AddComponent<Animation>();
      guns.muzzle1 = Make("muzzle 1", guns.Gun1, false);
      guns.muzzle2 = Make("muzzle 2", guns.Gun2, false);
      guns.crosshair = crosshair;
      // Both scripts play the same AudioSource.
      guns.sound = controller.sound;
      // Move's total is divided by 10 here, not by 20.
      ammo = guns.currentbullet + "/" + guns.total / 10;
    }

    GameObject hud = Make("HUD");
    game.health_Text = Text("health_Text", hud, "100/100");
    Text("bullet_Text", hud, ammo);
    Text("Relaod_text", hud, " ");
    game.healthBar = Make("health bar", hud).transform;
    // Shoot has no click method: pressing it sends "Shoot" and releasing it sends "release".
    Button("Shoot", hud, root, null, "Shoot", "release");
    Button("Reload", hud, root, "reload");
    Button("Crouch", hud, root, "Crouch");
    Button("Zoom", hud, root, "Zoom");
    Button("Pause", hud, root, "pause");

    // Unlike popUpPause and the ship, the start popup begins active.
    game.StartPop_up = Make("StartPop_up");
    game.mission_no_text = Text("mission number", game.StartPop_up);
    game.mission_name_text = Text("mission name", game.StartPop_up);
    game.missionEnemies = Text("enemy total", game.StartPop_up);
    Button("Begin", game.StartPop_up, root, "Begin_Mission_Button");

    game.popUpPause = Make("popUpPause", null, false);
    Button("Resume", game.popUpPause, root, "Resume");
    Button("Menu", game.popUpPause, root, "Menu");
    game.sou = Sprite(Button("Sound", game.popUpPause, root, "Sound"));
    game.sbar = Bar<tk2dUIScrollbar>("Sensitivity", game.popUpPause, root, "Scrollbar");

    game.pop_Ups = Make("pop_Ups");
    Button("Play_Again", game.pop_Ups, root, "Play_Again");
    Button("Menu", game.pop_Ups, root, "Menu");

    game.misioncoml = Make("misioncoml");
    game.misionNrText = Text("mission number", game.misioncoml);
    game.misionNameText = Text("mission name", game.misioncoml);
    game.missionpoint = Text("score", game.misioncoml);
    Button("Next", game.misioncoml, root, "nextmission");
    Button("Play_Again", game.misioncoml, root, "Play_Again");
    Button("Menu", game.misioncoml, root, "Menu");

    // All enemies stand on the line of fire: the front two nearest, the queued three behind,
    // the ship farthest.
    game.enemy_collector = Make("enemy_collector");
    // The three queued enemies, "enemy 3" to "enemy 5", stand at z = 20, 22 and 24 under
    // enemy_collector.
    for (int i = 0; i < 3; i++) Enemy("enemy " + (i + 3), game.enemy_collector, 20 + 2 * i, game);
    // Enemy 1 stands at z = 10 and enemy 2 at z = 12, as active root objects.
    game.enemy2 = new[] { Enemy("enemy 1", null, 10, game), Enemy("enemy 2", null, 12, game) };
    // The ship starts inactive at z = 40 with a 6×4×6 box. Its "Exploder" tag is one of the two
    // tags that WeaponController's raycast sends decrease_Health to.
    GameObject ship = Make("ship", null, false);
    ship.tag = "Exploder";
    ship.transform.position = new Vector3(0, 2, 40);
    ship.AddComponent<BoxCollider>().size = new Vector3(6, 4, 6);
    ship.AddComponent<SpaceshipEnemy>().gameManager = game;
    game.SpaceShip.Add(ship);

    Tutorial tutorial = Make("Tutorial").AddComponent<Tutorial>();
    tutorial.gameManager = game;
    // Hint must be set before Engine wakes the scene, because Tutorial.Awake deactivates it.
    tutorial.hint = Text("hint", tutorial.gameObject);
    game.joystickRotate = Make("joystick").AddComponent<EasyJoystick>();
    // Without an object to sit on, each sound gets its own root object named after its clip.
    game.re_load = Sound("reload", 1);
    game.audioEnemiesApproaching = Sound("enemies approaching", 3);
    game.audioHealthIsLow = Sound("health is low", 2);
  }

  static GameObject Make(string name, GameObject parent = null, bool active = true)
  {
    GameObject go = new GameObject(name);
    // The parent setter keeps the world position, so an object made at the origin under a parent
    // at (0, 1, 0) would get a localPosition of (0, -1, 0). The next step resets that.
    if (parent != null) go.transform.parent = parent.transform;
    // As in a scene file, a child starts at its parent's position.
    go.transform.localPosition = new Vector3();
    // While a scene is being built, SetActive only records the flag; Engine.Load wakes active
    // objects afterwards.
    go.SetActive(active);
    return go;
  }

  static TextMesh Text(string name, GameObject parent, string text = "")
  {
    TextMesh mesh = Make(name, parent).AddComponent<TextMesh>();
    mesh.text = text;
    return mesh;
  }

  static tk2dUIItem Button(string name, GameObject parent, GameObject target, string click, string down = null, string up = null)
  {
    tk2dUIItem item = Make(name, parent).AddComponent<tk2dUIItem>();
    item.sendMessageTarget = target;
    item.SendMessageOnClickMethodName = click;
    item.SendMessageOnDownMethodName = down;
    item.SendMessageOnUpMethodName = up;
    return item;
  }

  static tk2dClippedSprite Sprite(tk2dUIItem item)
  {
    return item.gameObject.AddComponent<tk2dClippedSprite>();
  }

  /// <summary>
  /// The constraint means that T, including tk2dUIScrollableArea, must derive from tk2dUIScrollbar
  /// and have a parameterless constructor.
  /// </summary>
  static T Bar<T>(string name, GameObject parent, GameObject target, string method) where T : tk2dUIScrollbar, new()
  {
    T bar = Make(name, parent).AddComponent<T>();
    bar.SendMessageTarget = target;
    bar.SendMessageOnScrollMethodName = method;
    return bar;
  }

  static AudioSource Sound(string clip, float length, GameObject on = null)
  {
    AudioSource source = (on ?? Make(clip)).AddComponent<AudioSource>();
    source.clip = new AudioClip(clip, length);
    return source;
  }

  /// <summary>
  /// Each enemy stands at x = 0, y = 1 with a 1×2×1 box. Its "GEnemy" tag is the other tag that the
  /// weapon raycast accepts.
  /// </summary>
  static GameObject Enemy(string name, GameObject parent, float z, GameManager game)
  {
    GameObject enemy = Make(name, parent);
    enemy.tag = "GEnemy";
    enemy.transform.position = new Vector3(0, 1, z);
    enemy.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
    enemy.AddComponent<GEnemy>().gameManager = game;
    return enemy;
  }
}
