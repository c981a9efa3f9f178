// One test for each job in shared/JOBS.md, then the rules they rest on: each runs the example's
// scenes from the start with its commands and checks what the scripts left on the objects.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
  /// <summary>
  /// This is Color.green as the stub's Color.ToString writes it: new Color(0, 1, 0) gets alpha 1,
  /// and the 0.## format drops the decimals.
  /// </summary>
  const string Green = "RGBA(0, 1, 0, 1)";

  /// <summary>
  /// Lines run in order, and each line is one command of the forms press, axis, wait or click with
  /// its arguments.
  /// </summary>
  static void Play(params string[] lines)
  {
    foreach (var line in lines)
    {
      Game.Run(line);
    }
  }

  /// <summary>
  /// Assertions match pieces of this text, so they depend on its exact wording and number
  /// formatting.
  /// </summary>
  static string Show(string word)
  {
    return Host.Screen(word);
  }

  static Text Label(string name)
  {
    return GameObject.Find(name).GetComponent<Text>();
  }

  /// <summary>
  /// GameControl.boss is read again on every access, so a new round's boss is seen.
  /// </summary>
  static Boss Boss
  {
    get { return GameControl.boss; }
  }

  // Runs frames until the condition holds, for at most that many seconds.
  static bool Until(System.Func<bool> condition, float seconds)
  {
    // One second allows 50 frames, so 40 seconds gives up to 2000. The condition is checked before
    // each frame and once more on return, so a condition that became true on the last frame still
    // counts. A condition with side effects must tolerate that extra call.
    for (int frame = 0; frame < seconds * 50 && !condition(); frame++)
    {
      Host.Frame();
    }
    return condition();
  }

  static void ToLobby()
  {
    // Start opens the title menu, and Action1 picks New Game, which is highlighted first.
    Game.Start();
    Play("press K_Start", "press K_Action1");
  }

  static void ToOffice(string joins = "K_Action1")
  {
    ToLobby();
    // joins is one press line, so "K_Action1 J1_Action1" joins two controllers. K_Start from a
    // joined controller then starts the round.
    Play("press " + joins, "press K_Start", "wait 0.02");
  }

  // Player 1 steps from its spawn point to the printer's side and coughs on it.
  static void MarkPrinter()
  {
    // PlayerMovesCellByCellUntilABlockedCellOrTheEdge shows that holding right from (1, 1) ends at
    // (2, 1), the cell where this cough is made.
    Play("axis K_Horizontal 1", "wait 0.6", "axis K_Horizontal 0", "press K_Action1");
  }

  [Fact]
  public void StartOpensTheTitleMenuForThatControllerAndTheTitleMoves()
  {
    Game.Start();
    Play("press J2_Start");
    // The prompt's text is empty once a menu is open.
    Assert.Equal("", Show("Press Start"));
    Assert.Contains(Green, Show("New Game"));
    // The keyboard pressed no Start, so its axis is ignored and New Game stays highlighted. J2's
    // axis moves the highlight.
    Play("axis K_Vertical -1", "wait 0.1");
    Assert.Contains(Green, Show("New Game"));
    Play("axis J2_Vertical -1", "wait 0.02");
    Assert.Contains(Green, Show("Quit"));
    Assert.DoesNotContain(Green, Show("New Game"));

    Play("wait 1");
    // After a second, each letter must lie within 0.15 of its start. At least one must differ from
    // it by more than the stub's 1e-5 equality, so the letters move, but only slightly.
    var starts = new[] { new Vector3(-1, 3, 0), new Vector3(0, 3, 0), new Vector3(1, 3, 0) };
    var letters = new[] { "B", "U", "G" }.Select(GameObject.Find).ToArray();
    Assert.All(letters.Zip(starts), l => Assert.InRange(Vector3.Distance(l.First.transform.position, l.Second), 0, 0.15f));
    Assert.Contains(letters.Zip(starts), l => l.First.transform.position != l.Second);
    var background = GameObject.Find("Background").transform.position;
    // The background's x and y must be exactly equal and lie between -1 and -0.01.
    Assert.Equal(background.x, background.y);
    Assert.InRange(background.x, -1, -0.01f);
    Assert.True(GameObject.Find("Decoration").transform.eulerAngles.z > 0);
  }

  [Fact]
  public void MenuHighlightWrapsRoundAndMovesOncePerAxisLock()
  {
    Game.Start();
    // With only two entries, up from New Game wraps round to Quit.
    Play("press K_Start", "axis K_Vertical 1", "wait 0.02");
    Assert.Contains(Green, Show("Quit"));
    // At 0.16 s the lock still holds, and by 0.20 s it has passed. So one lock lasts between 0.16
    // and 0.20 s, and the held axis moves the highlight once per lock.
    Play("wait 0.14");
    Assert.Contains(Green, Show("Quit"));
    Play("wait 0.04");
    Assert.Contains(Green, Show("New Game"));
    Play("axis K_Vertical -1", "wait 0.18");
    Assert.Contains(Green, Show("Quit"));
    Play("wait 0.18");
    Assert.Contains(Green, Show("New Game"));
  }

  [Fact]
  public void NewGameLoadsTheLobbyAndQuitQuits()
  {
    Game.Start();
    // The first Start opens the menu, and the second one picks New Game.
    Play("press K_Start", "press K_Start");
    Assert.NotNull(Object.FindObjectOfType<Lobby>());

    Game.Start();
    Play("press K_Start", "axis K_Vertical -1", "wait 0.02", "press K_Action1");
    Assert.True(Host.QuitRequested);
  }

  [Fact]
  public void ControllersJoinTheNextFreeSlotAndUpChoosesTheBossSkin()
  {
    ToLobby();
    // The keyboard takes slot 1. J3 holds up while joining, so it takes slot 2 with the boss skin.
    Play("press K_Action1", "axis J3_Vertical 1", "press J3_Action1");
    Assert.Contains("text \"Ready\"", Show("Ready1"));
    Assert.Contains("text \"Ready\"", Show("Ready2"));
    Assert.DoesNotContain("text \"Ready\"", Show("Ready3"));
    Assert.Contains("sprite P2", Show("Icon2"));
    Assert.DoesNotContain("sprite", Show("Icon3"));
    Assert.Contains("PlayerSkin=0", Show("Figure1"));
    Assert.Contains("PlayerSkin=5", Show("Figure2"));
    var first = MasterControl.playerConfigs[0];
    var second = MasterControl.playerConfigs[1];
    // The infection ID is the slot index, 0 for slot 1 and 1 for slot 2. Skin and texture follow
    // the up choice.
    Assert.Equal(("K_", 0, "Skins/Player1"), (first.controllerPrefix, first.infection.ID, first.playerTexture));
    Assert.Equal(("J3_", 1, "Skins/Boss2"), (second.controllerPrefix, second.infection.ID, second.playerTexture));
    Assert.Equal(MasterControl.playerColors[1], second.playerColor);
    Assert.Null(MasterControl.playerConfigs[2]);
  }

  [Fact]
  public void AControllerThatJoinedAlreadyIsIgnored()
  {
    ToLobby();
    // The second press comes from the same controller, so slot 2 stays empty.
    Play("press K_Action1", "press K_Action1");
    Assert.Null(MasterControl.playerConfigs[1]);
    Assert.DoesNotContain("text \"Ready\"", Show("Ready2"));
  }

  [Fact]
  public void OnlyAJoinedControllerOrTheReadyHookStartsTheRound()
  {
    ToLobby();
    // J1 has not joined, so its Start leaves the lobby in place. The keyboard has joined, so its
    // Start begins the round.
    Play("press K_Action1", "press J1_Start");
    Assert.NotNull(Object.FindObjectOfType<Lobby>());
    Play("press K_Start");
    Assert.NotNull(Object.FindObjectOfType<GameControl>());

    ToLobby();
    // Ready starts the round after one frame, even with no player joined.
    Object.FindObjectOfType<Lobby>().Ready();
    Host.Frame();
    Assert.NotNull(Object.FindObjectOfType<GameControl>());
  }

  [Fact]
  public void TheRoundSetsUpTheGridTheBossAndThePlayers()
  {
    ToOffice();
    var cells = Object.FindObjectsOfType<GridBlock>();
    // The grid is 32 by 18, which is 576 cells, and 16 of them are blocked.
    Assert.Equal(32 * 18, cells.Length);
    Assert.Equal(16, cells.Count(c => !c.Passable));
    Assert.False(GameControl.grid.GetBlockAtPoint(8, 5).Passable);
    // Color has no Equals of its own, so this compares r, g, b and a exactly through the struct's
    // default equality.
    Assert.All(cells, c => Assert.Equal(c.Passable ? Color.green : Color.blue, c.GetComponent<SpriteRenderer>().color));
    Assert.Contains("Boss(Clone) (16, 9)", Show("Boss"));
    Assert.Contains("Player(Clone) (1, 1)", Show("Player"));
    Assert.Contains("text \"P1\" RGBA(1, 0, 0, 1)", Show("Indicator"));
    Assert.Contains("sprite Idle of Skins/Player1", Show("PlayerSprite"));
    Assert.Contains("text \"09:00 AM\"", Show("Timer"));
  }

  [Fact]
  public void PlayerMovesCellByCellUntilABlockedCellOrTheEdge()
  {
    ToOffice();
    var player = Object.FindObjectOfType<Player>();
    Play("axis K_Horizontal 1", "wait 0.2");
    // After 0.2 s the player already counts as in cell 2 while its position is still between the
    // two cells.
    Assert.Equal(2, player.gridX);
    Assert.InRange(player.transform.position.x, 1.1f, 1.9f);
    Play("wait 1");
    Assert.Equal(new Vector3(2, 1, 0), player.transform.position);
    Play("axis K_Horizontal -1", "wait 2");
    Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
    Assert.Equal(0, player.gridX);
  }

  [Fact]
  public void CoughingBesideAnItemLeavesThePlayersMark()
  {
    ToOffice();
    // At the spawn point the cough touches no item, so the printer stays white.
    Play("press K_Action1");
    Assert.Contains("sprite Printer RGBA(1, 1, 1, 1)", Show("Printer"));
    // At 100 frames a second every other frame runs no physics step; a press then still counts.
    Play("axis K_Horizontal 1", "wait 0.6", "axis K_Horizontal 0");
    Host.frameTime = 0.01f;
    Play("press K_Action1");
    // The mark is player 1's red, the colour of the P1 indicator.
    Assert.Contains("sprite Printer RGBA(1, 0, 0, 1)", Show("Printer"));
    Assert.Contains("cough=True", Show("PlayerSprite"));
    Assert.Matches("once Cough[12]", Show("Player(Clone)"));
  }

  [Fact]
  public void BossWalksRoundWallsFromItemToItemAndTakesTheMark()
  {
    ToOffice();
    MarkPrinter();
    bool onBlockedCell = false, besideCoffee = false;
    Assert.True(Until(() =>
    {
      // Both flags use OR, so once set they stay set, and the extra call that Until makes does no
      // harm.
      onBlockedCell |= !GameControl.grid.GetBlockAtPoint(Boss.gridX, Boss.gridY).Passable;
      besideCoffee |= Boss.transform.position == new Vector3(16, 12, 0);
      return Boss.infections.Count > 0;
    }, 40));
    Assert.False(onBlockedCell);
    Assert.True(besideCoffee);
    // The boss ends beside the printer, with player 1's mark, ID 0.
    Assert.Equal(new Vector3(3, 2, 0), Boss.transform.position);
    Assert.Equal(0, Boss.infections.Single().ID);
  }

  [Fact]
  public void ClickingACellSendsTheBossThere()
  {
    ToOffice();
    Play("click 20 5");
    Assert.True(Until(() => Boss.transform.position == new Vector3(20, 5, 0), 8));
  }

  [Fact]
  public void TheBossCarryingEveryMarkWinsTheRound()
  {
    ToOffice();
    MarkPrinter();
    // The round is won because player 1 is the only player and its mark is the only mark.
    Assert.True(Until(() => Label("Victory").enabled, 40));
    Assert.Contains("dead=True", Show("BossSprite"));
    Assert.True(Boss.endGameFreeze);
    // The victory music plays after 1.1 s. The office is still loaded at 2.9 s and gone by 3.1 s.
    Play("wait 1.1");
    Assert.Contains("audio Victory 0.5", Show("Music"));
    Play("wait 1.8");
    Assert.NotNull(Object.FindObjectOfType<GameControl>());
    Play("wait 0.2");
    Assert.NotNull(Object.FindObjectOfType<MainMenu>());
  }

  [Fact]
  public void TheClockPassingMaxGameTimeLosesTheRound()
  {
    ToOffice();
    // This allows 121 seconds, one more than the 120 that the next test writes into gameTimer.
    Assert.True(Until(() => Label("Failure").enabled, 121));
    Assert.False(Label("Victory").enabled);
    Assert.Contains("text \"05:00 PM\"", Show("Timer"));
    Assert.Contains("lose=True", Show("BossSprite"));
    Play("wait 1.1");
    Assert.Contains("audio Defeat 0.5", Show("Music"));
    Play("wait 2");
    Assert.NotNull(Object.FindObjectOfType<MainMenu>());
  }

  [Fact]
  public void VictoryWinsOverATimeoutInTheSameFrame()
  {
    ToOffice();
    // gameTimer is private, so it is set through reflection. If the field is renamed, GetField
    // returns null and the test throws a NullReferenceException.
    typeof(GameControl).GetField("gameTimer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GameControl.instance, 120f);
    // The timeout and the full set of marks arrive in the same frame, and victory must win.
    Boss.infections.Add(GameControl.infections[0]);
    Host.Frame();
    Assert.True(Label("Victory").enabled);
    Assert.False(Label("Failure").enabled);
  }

  [Fact]
  public void TheBossTakesOneMarkPerPlayer()
  {
    ToOffice("K_Action1 J1_Action1");
    MarkPrinter();
    var firstPlayer = Object.FindObjectsOfType<Player>().Single(p => p.playerID == "P1");
    // Coffee now carries player 1's mark as well, and player 2 has marked nothing.
    GameObject.Find("Coffee").GetComponent<TestItem>().Interact(firstPlayer.infection);
    Assert.True(Until(() => Boss.transform.position == new Vector3(3, 2, 0), 40));
    Play("wait 0.1");
    // Two items hold player 1's mark, but the boss keeps only one. Without player 2's mark there
    // is no victory.
    Assert.Single(Boss.infections);
    Assert.False(Label("Victory").enabled);
  }

  [Fact]
  public void SelectPausesTheRoundAndAction1LeavesForTheMainMenu()
  {
    ToOffice();
    Assert.DoesNotContain("image", Show("Menu Image"));
    // While paused, with timeScale 0, holding right leaves the player at (1, 1).
    Play("press K_Select", "axis K_Horizontal 1", "wait 1");
    Assert.Equal(0, Time.timeScale);
    Assert.Contains("image", Show("Menu Image"));
    Assert.Contains("text", Show("Menu Text"));
    Assert.Contains("button", Show("Menu Button"));
    Assert.Contains("Player(Clone) (1, 1)", Show("Player"));
    Play("press K_Select");
    Assert.Equal(1, Time.timeScale);
    Assert.DoesNotContain("image", Show("Menu Image"));
    // Leaving for the main menu from the pause must put timeScale back to 1.
    Play("axis K_Horizontal 0", "press K_Select", "press K_Action1");
    Assert.NotNull(Object.FindObjectOfType<MainMenu>());
    Assert.Equal(1, Time.timeScale);
  }

  [Fact]
  public void OneMusicPlayerFadesInAndCrossfadesToANewTrack()
  {
    Game.Start();
    var music = Object.FindObjectOfType<MusicController>();
    Play("wait 0.5");
    // After 0.5 s of fading in, the volume must lie between 0.1 and 0.4.
    Assert.InRange(music.GetComponent<AudioSource>().volume, 0.1f, 0.4f);
    Play("press K_Start", "press K_Action1", "wait 1");
    // The same controller survives each scene change, and the music text lists only one.
    Assert.Same(music, Object.FindObjectOfType<MusicController>());
    Assert.Equal("Music (0, 0); audio MenuTheme 0.5\n", Show("Music"));
    Play("press K_Action1", "press K_Start", "wait 1.1");
    Assert.Same(music, Object.FindObjectOfType<MusicController>());
    Assert.Equal("Music (0, 0); audio OfficeTheme 0.5\n", Show("Music"));
    Assert.True(music.GetComponent<AudioSource>().loop);

    // Leaving the office while its crossfade runs brings the title music back.
    Play("press K_Select", "press K_Action1", "wait 1.1", "press K_Start", "press K_Action1", "press K_Action1");
    // The previous line went back through the menu and lobby and rejoined the keyboard. This line
    // starts the round and leaves it before its 1.1 s crossfade is over.
    Play("press K_Start", "press K_Select", "press K_Action1", "wait 1.1");
    Assert.Equal("Music (0, 0); audio MenuTheme 0.5\n", Show("Music"));
  }
}
