/*
 * The example host: does the engine's part for the game's scripts. It builds the scenes MainMenu,
 * Lobby and Office in code from the real scripts, with blank placeholder art, loads MainMenu and
 * runs frames from commands read one a line (see README).
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
  /// <summary>
  /// Each Clip call makes a new AudioClip, so these fields are built once, and MainMenu and Lobby
  /// share the one menuTheme.
  /// </summary>
  static readonly AudioClip menuTheme = Clip("MenuTheme");
  static readonly AudioClip officeTheme = Clip("OfficeTheme");
  /// <summary>
  /// Handed to the player prefab; copies made by Instantiate keep these same clips, as only objects
  /// inside the copied hierarchy are swapped for copies.
  /// </summary>
  static readonly AudioClip[] coughs = { Clip("Cough1"), Clip("Cough2") };

  // Sprite sheets: four player skins, then four boss skins.
  static readonly string[] skins = Enumerable.Range(1, 4).Select(i => "Skins/Player" + i)
    .Concat(Enumerable.Range(1, 4).Select(i => "Skins/Boss" + i)).ToArray();

  /// <summary>
  /// Prints each scene name as it loads, then runs one command per input line until input ends or a
  /// script calls Application.Quit; "quit" is printed only in the second case.
  /// </summary>
  public static void Main()
  {
    Host.SceneLoaded = name => Console.WriteLine("scene " + name);
    Start();
    string line;
    // The flag is checked before reading, so a quit raised by the last command stops the loop
    // without taking another line.
    while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
    {
      Run(line);
    }
    if (Host.QuitRequested)
    {
      Console.WriteLine("quit");
    }
  }

  /// <summary>
  /// The layer is declared before any scene builds, because Wall and Item look it up by name and an
  /// undeclared name gives -1. Begin comes last, as it loads MainMenu at once. Calling Start again
  /// rebuilds from scratch: DeclareLayer skips a known name and AddResources replaces a sheet.
  /// </summary>
  public static void Start()
  {
    Host.DeclareLayer("Impassable");
    foreach (var skin in skins)
    {
      // Each sheet holds one new blank Idle sprite, a different object from the Idle sprite put on
      // the player prefab.
      Host.AddResources(skin, Blank("Idle"));
    }
    Host.RegisterScene("MainMenu", BuildMainMenu);
    Host.RegisterScene("Lobby", BuildLobby);
    Host.RegisterScene("Office", BuildOffice);
    Host.Begin("MainMenu");
  }

  /// <summary>
  /// Empty words are dropped, so a blank line does nothing, and a wrong count of words or a number
  /// that does not parse falls to the help text. press, click and wait run frames; axis only sets a
  /// value that stays for all later frames; show only prints.
  /// </summary>
  public static void Run(string line)
  {
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Declared before the switch so the when clauses can fill them through out and the case bodies
    // can read them.
    float x = 0, y = 0;
    switch (words.FirstOrDefault())
    {
      case null:
        break;
      case "press" when words.Length > 1:
        // The buttons count as pressed during the one frame that follows and are cleared at its
        // end.
        Host.Press(words.Skip(1).ToArray());
        Host.Frame();
        break;
      case "axis" when words.Length == 3 && float.TryParse(words[2], out x):
        Host.SetAxis(words[1], x);
        break;
      case "click" when words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out y):
        Host.Click(x, y);
        Host.Frame();
        break;
      case "wait" when words.Length == 2 && float.TryParse(words[1], out x):
        // At the default 0.02 s a frame, a second is 50 frames: "wait 1.5" runs 75.
        for (int frame = 0; frame < Math.Round(x * 50) && !Host.QuitRequested; frame++)
        {
          Host.Frame();
        }
        break;
      case "show" when words.Length <= 2:
        Console.Write(Host.Screen(words.ElementAtOrDefault(1)));
        break;
      default:
        Console.WriteLine("commands: press NAME..., axis NAME VALUE, click X Y, wait SECONDS, show [WORD]");
        break;
    }
  }

  /// <summary>
  /// Built inside a scene load, where the host sends no Awake until the build returns, so fields
  /// set after Make are in place for Awake. The title letters sit at world (-1, 3), (0, 3) and (1,
  /// 3).
  /// </summary>
  static void BuildMainMenu()
  {
    Make("Background", 0, 0, typeof(BasicScrolling));
    var title = Make("Title", 0, 3, typeof(JitterRandom)).GetComponent<JitterRandom>();
    title.letterB = Child(title.gameObject, "B", -1, 0);
    title.letterU = Child(title.gameObject, "U", 0, 0);
    title.letterG = Child(title.gameObject, "G", 1, 0);
    Make("Decoration", 4, 3, typeof(SimpleRotation)).GetComponent<SimpleRotation>().rotationSpeed = 45;
    Label("Press Start", 0, -1, "Press Start");
    Make("New Game", 0, -1, typeof(Image), typeof(NewGameButton));
    Make("Quit", 0, -2, typeof(Image), typeof(QuitGameButton));
    Make("MainMenu", 0, 0, typeof(MainMenu));
    Music(menuTheme);
  }

  static void BuildLobby()
  {
    Make("MasterControl", 0, 0, typeof(MasterControl)).GetComponent<MasterControl>().playerSprite = skins;
    var lobby = Make("Lobby", 0, 0, typeof(Lobby)).GetComponent<Lobby>();
    lobby.lobbyPeeps = new GameObject[4];
    for (int i = 0; i < 4; i++)
    {
      // Columns at x = i * 4 - 6, that is -6, -2, 2 and 6; each loader stands two units under its
      // figure, with its icon one unit lower still.
      lobby.lobbyPeeps[i] = Make("Figure" + (i + 1), i * 4 - 6, 0, typeof(Animator));
      var loader = Make("Loader" + (i + 1), i * 4 - 6, -2, typeof(PlayerLoader)).GetComponent<PlayerLoader>();
      loader.ready = Child(loader.gameObject, "Ready" + (i + 1), 0, 0, typeof(Text));
      loader.ready.GetComponent<Text>().text = "Press Action1";
      loader.playerIcon = Child(loader.gameObject, "Icon" + (i + 1), 0, -1, typeof(SpriteRenderer));
      loader.playerIcon.GetComponent<SpriteRenderer>().sprite = Blank("P" + (i + 1));
      lobby.playerLoaders[i] = loader;
    }
    Make("Start Game", 0, -5, typeof(StartGameButton));
    Music(menuTheme);
  }

  static void BuildOffice()
  {
    var factory = Make("ObjectFactory", 0, 0, typeof(ObjectFactory)).GetComponent<ObjectFactory>();
    factory.gridBlockPrefab = GridBlockPrefab();
    factory.playerPrefab = PlayerPrefab();
    factory.bossPrefab = BossPrefab();
    var control = Make("GameControl", 0, 0, typeof(GameControl)).GetComponent<GameControl>();
    // The four corners of the office; the boss starts in its middle at (16, 9), where the victory
    // and failure texts also sit.
    control.playerSpawnPoints = new[] { Spawn("Spawn1", 1, 1), Spawn("Spawn2", 1, 16), Spawn("Spawn3", 30, 1), Spawn("Spawn4", 30, 16) };
    Set(control, "bossSpawnPoint", Spawn("BossSpawn", 16, 9));
    Set(control, "maxGameTime", 120f);
    Set(control, "victorySound", Clip("Victory"));
    Set(control, "defeatSound", Clip("Defeat"));
    Set(control, "timerText", Label("Timer", 16, 18, ""));
    Set(control, "victoryText", Label("Victory", 16, 9, "The boss caught every mark!"));
    Set(control, "failureText", Label("Failure", 16, 9, "Five o'clock: the boss got away."));
    Make("SpawnSystem", 0, 0, typeof(SpawnSystem));
    // A box reaches half its size each way: this wall covers x 13.5 to 18.5 and y 10.5 to 11.5,
    // the next one x 7.5 to 8.5 and y 4.5 to 12.5.
    Wall(16, 11, 5, 1);
    Wall(8, 8.5f, 1, 8);
    Item("Coffee", 16, 13);
    Item("Printer", 3, 1);
    Item("Plant", 24, 4);
    var exitMenu = Make("ExitMenu", 16, 9, typeof(ExitMenu)).GetComponent<ExitMenu>();
    var menu = Child(exitMenu.gameObject, "Menu", 0, 0);
    Child(menu, "Menu Image", 0, 0, typeof(Image));
    Child(menu, "Menu Text", 0, 1, typeof(Text)).GetComponent<Text>().text = "Paused: Action1 for the main menu";
    Child(menu, "Menu Button", 0, -1, typeof(Button));
    Set(exitMenu, "menu", menu);
    Music(officeTheme);
  }

  public static GridBlock GridBlockPrefab()
  {
    // A prefab is outside the scene, so components added to it join no search or message and get
    // no Awake.
    var cell = Host.Prefab("GridBlock");
    cell.AddComponent<SpriteRenderer>().sprite = Blank("Cell");
    cell.AddComponent<Collider2D>();
    return cell.AddComponent<GridBlock>();
  }

  static Player PlayerPrefab()
  {
    var player = Host.Prefab("Player");
    // Make creates the child in the scene, and parenting it to the prefab takes it and its
    // components out again; during the Office build no Awake reaches them in between.
    var sprite = Child(player, "PlayerSprite", 0, 0, typeof(SpriteRenderer), typeof(Animator), typeof(ReSkinAnimation));
    sprite.GetComponent<SpriteRenderer>().sprite = Blank("Idle");
    player.AddComponent<Player>().playerIndicator = Child(player, "Indicator", 0, 1, typeof(TextMesh), typeof(Renderer));
    player.AddComponent<Movement>();
    player.AddComponent<PlayerInput>().interactionSounds = coughs;
    player.AddComponent<NearestInteractorController>();
    // The host counts only overlap as contact: a player centred at x = 9 spans 8.6 to 9.4 and does
    // not touch the wall spanning 7.5 to 8.5.
    player.AddComponent<Collider2D>().size = new Vector2(0.8f, 0.8f);
    player.AddComponent<AudioSource>();
    return player.GetComponent<Player>();
  }

  static Boss BossPrefab()
  {
    var boss = Host.Prefab("Boss");
    // Instantiate copies the tag, and the prefab itself is outside the scene, so
    // FindWithTag("Boss") finds only a spawned boss.
    boss.tag = "Boss";
    Child(boss, "BossSprite", 0, 0, typeof(Animator), typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Blank("BossIdle");
    boss.AddComponent<Movement>();
    boss.AddComponent<NearestInteractorController>();
    boss.AddComponent<Collider2D>().size = new Vector2(0.8f, 0.8f);
    boss.AddComponent<AudioSource>();
    return boss.AddComponent<Boss>();
  }

  static SpawnPoint Spawn(string name, float x, float y)
  {
    return Make(name, x, y, typeof(SpawnPoint)).GetComponent<SpawnPoint>();
  }

  static void Wall(float x, float y, float width, float height)
  {
    var wall = Make("Wall", x, y, typeof(Collider2D));
    wall.layer = LayerMask.NameToLayer("Impassable");
    wall.GetComponent<Collider2D>().size = new Vector2(width, height);
  }

  // An item blocks its cell; its interactor's trigger reaches the neighbouring cells.
  static void Item(string name, float x, float y)
  {
    var item = Make(name, x, y, typeof(SpriteRenderer), typeof(Collider2D), typeof(TestItem));
    item.layer = LayerMask.NameToLayer("Impassable");
    item.GetComponent<SpriteRenderer>().sprite = Blank(name);
    item.GetComponent<TestItem>().interactionDelay = 1;
    item.GetComponent<TestItem>().interactionSound = Clip(name + "Sound");
    // The item's own box is the default 1 by 1; the 2.5 box spans 1.25 each way, so for Coffee at
    // (16, 13) x 14.75 to 17.25, which a player centred on (17, 13) or (17, 14) overlaps but one
    // at (18, 13), from 17.6, does not.
    Child(item, "Interactor", 0, 0, typeof(Collider2D), typeof(Interactor)).GetComponent<Collider2D>().size = new Vector2(2.5f, 2.5f);
  }

  static void Music(AudioClip clip)
  {
    var music = Make("Music", 0, 0, typeof(AudioSource), typeof(MusicController));
    music.GetComponent<AudioSource>().clip = clip;
    music.GetComponent<AudioSource>().loop = true;
    Set(music.GetComponent<MusicController>(), "maxVolume", 0.5f);
    Set(music.GetComponent<MusicController>(), "crossFadeTime", 1f);
  }

  static Text Label(string name, float x, float y, string text)
  {
    var label = Make(name, x, y, typeof(Text)).GetComponent<Text>();
    label.text = text;
    return label;
  }

  static GameObject Make(string name, float x, float y, params Type[] components)
  {
    // A new GameObject is in the scene at once; the position is set before components are added,
    // so an Awake sent by AddComponent outside a scene build already sees it.
    var g = new GameObject(name);
    g.transform.position = new Vector3(x, y, 0);
    foreach (var type in components)
    {
      g.AddComponent(type);
    }
    return g;
  }

  static GameObject Child(GameObject parent, string name, float x, float y, params Type[] components)
  {
    // Moving under the parent keeps the world position, so localPosition is set last to make (x,
    // y) an offset from the parent.
    var child = Make(name, 0, 0, components);
    child.transform.parent = parent.transform;
    child.transform.localPosition = new Vector3(x, y, 0);
    return child;
  }

  // Sets a script's serialized field, as the engine does from the scene.
  static void Set(object script, string field, object value)
  {
    // GetField does not return a private field declared on a base type, so the loop climbs until a
    // type declares it; a name no type declares runs past object to null and ends in a
    // NullReferenceException.
    var type = script.GetType();
    while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) == null)
    {
      type = type.BaseType;
    }
    type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(script, value);
  }

  static Sprite Blank(string name)
  {
    // Each call makes a distinct sprite, and the screen names a sheet only for the very objects
    // given to AddResources.
    return new Sprite { name = name };
  }

  static AudioClip Clip(string name)
  {
    return new AudioClip { name = name };
  }
}
