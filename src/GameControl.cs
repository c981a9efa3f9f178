/*
 * Runs one round. Start builds the shared grid, the A* solver and the boss, and static fields
 * expose them to other scripts; Update ticks a workday clock each frame. The round is won once the
 * boss holds at least as many distinct marks as there are players, and lost once elapsed time
 * passes maxGameTime. Either ending freezes the boss, crossfades the music, shows a message for
 * three seconds and returns to the main menu.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameControl : MonoBehaviour
{
  [SerializeField] AudioClip victorySound;
  [SerializeField] AudioClip defeatSound;
  [SerializeField] float maxGameTime;
  [SerializeField] Text timerText;
  [SerializeField] Text victoryText;
  [SerializeField] Text failureText;
  public SpawnPoint[] playerSpawnPoints;
  [SerializeField] SpawnPoint bossSpawnPoint;

  public int numberOfPlayers { get; private set; }

  public static GameControl instance;
  public static Astar astar;
  public static Boss boss;
  public static Grid grid;
  /// <summary>
  /// One fixed mark per player slot, colored from MasterControl.playerColors.
  /// </summary>
  public static readonly Infection[] infections = new[] { new Infection(0, MasterControl.playerColors[0]), new Infection(1, MasterControl.playerColors[1]),
    new Infection(2,MasterControl.playerColors[2]), new Infection(3, MasterControl.playerColors[3])};

  private bool timerActive = true;
  private float gameTimer;
  private float timeStep;
  private bool gameOver;
  private Animator bossAnimator;
  private GameObject bossInstance;

  private void Start()
  {
    instance = this;
    failureText.enabled = false;
    victoryText.enabled = false;
    // Counts the filled player slots; victory needs this many distinct marks on the boss.
    numberOfPlayers = MasterControl.playerConfigs.Where(p => p != null).Count();
    gameTimer = 0;


    astar = new Astar();
    grid = new Grid(32, 18);
    boss = ObjectFactory.CreateBoss((int)bossSpawnPoint.transform.position.x, (int)bossSpawnPoint.transform.position.y);
    // Game seconds per real second; for example, maxGameTime 240 gives 28800 / 240 = 120, so each
    // real second advances the clock two minutes.
    timeStep = (8 * 3600) / maxGameTime; //set to seconds in eight hour work day
    timerActive = true;
  }

  private void Update()
  {
    if (timerActive)
    {
      gameTimer += Time.deltaTime;
      // The clock starts at 9 AM, so when gameTimer reaches maxGameTime it reads 05:00 PM.
      timerText.text = DateTime.Today.Add(TimeSpan.FromSeconds((int)(gameTimer * timeStep) + (9 * 3600))).ToString("hh:mm tt");
    }

    // Victory is checked first, so a win and a timeout in the same frame count as a win; gameOver
    // makes each ending start only once.
    if (!gameOver && boss.infections.Count() >= numberOfPlayers)
    {
      StartCoroutine(Victory());
    }
    else if (!gameOver && gameTimer > maxGameTime)
    {
      StartCoroutine(Defeat());
    }
  }

  public IEnumerator Victory()
  {
    timerActive = false;
    gameOver = true;
    bossInstance = GameObject.FindWithTag("Boss");
    bossAnimator = bossInstance.GetComponentInChildren<Animator>();
    bossInstance.GetComponent<Boss>().endGameFreeze = true;
    bossAnimator.SetBool("dead", true);
    MusicController.instance.Crossfade(victorySound, 1f);
    float timer = 0;
    victoryText.enabled = true;
    while (timer < 3)
    {
      timer += Time.deltaTime;
      yield return null;
    }
    timerActive = true;
    SceneManager.LoadScene("MainMenu");
  }

  public IEnumerator Defeat()
  {
    timerActive = false;
    gameOver = true;
    bossInstance = GameObject.FindWithTag("Boss");
    bossAnimator = bossInstance.GetComponentInChildren<Animator>();
    bossInstance.GetComponent<Boss>().endGameFreeze = true;
    bossAnimator.SetBool("lose", true);
    MusicController.instance.Crossfade(defeatSound, 1f);
    float timer = 0;
    failureText.enabled = true;
    while (timer < 3)
    {
      timer += Time.deltaTime;
      yield return null;
    }
    timerActive = true;
    SceneManager.LoadScene("MainMenu");
  }
}
