/*
 * Drives the boss around a fixed tour of cells: its spawn plus the parent position of every
 * Interactor, visited in a reshuffled order after each full round. SetDestination moves the target
 * onto a passable cell, asks GameControl's shared A* for a path and turns that path into U/R/D/L
 * steps. Update feeds one step at a time to Movement and tracks the grid cell itself. On arrival,
 * the Interact coroutine takes a mark from the nearest interactor, waits out its delay and picks
 * the next destination. Setting endGameFreeze stops both stepping and any further touring.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Boss : MonoBehaviour
{
  /// <summary>
  /// Overwritten by the nearest interactor's own delay when one is present; otherwise the last
  /// value is reused.
  /// </summary>
  public float interactionDelay;

  /// <summary>
  /// Pending steps as single letters, consumed one per finished Movement step starting at
  /// pathIndex.
  /// </summary>
  [HideInInspector]public List<string> path = new List<string>();
  [HideInInspector] public bool endGameFreeze;

  private Movement movement;
  private NearestInteractorController nearestInteractorController;
  private int pathIndex = 0;
  private List<Vector2> destinations;
  private int currentDestination;
  private Vector2 destination;
  private bool interacting;
  private AudioSource audioSource;
  private Animator animator;

  /// <summary>
  /// Marks collected so far, at most one per ID; GameControl compares their count with the player
  /// count.
  /// </summary>
  public List<Infection> infections { get; private set; }
  public int gridX { get; private set; }
  public int gridY { get; private set; }

  private void Awake()
  {
    audioSource = GetComponent<AudioSource>();
    movement = GetComponent<Movement>();
    nearestInteractorController = GetComponent<NearestInteractorController>();
    infections = new List<Infection>();
    animator = GetComponentInChildren<Animator>();
  }

  private void ShuffleDestinations()
  {
    // A fresh random key per element produces a random permutation, and the spawn cell is shuffled
    // in too.
    destinations = destinations.OrderBy(v => Random.value).ToList();
  }

  internal void Initialize(int x, int y)
  {
    gridX = x;
    gridY = y;
    transform.position = new Vector2(x, y);
    destinations = new List<Vector2>();
    // Index 0 is the spawn cell, so the first destination is where the boss already stands, and it
    // interacts there before walking.
    destinations.Add(new Vector2(x, y));
    foreach(Interactor interactor in FindObjectsOfType<Interactor>())
    {
      // Coordinates are truncated to ints so they line up with grid cells.
      destinations.Add(new Vector2((int)interactor.transform.parent.position.x, (int)interactor.transform.parent.position.y));
    }
    SetDestination((int)destinations[currentDestination].x, (int)destinations[currentDestination].y);
  }

  void Update()
  {
    // A step is only issued once the previous one has finished moving, so the boss moves exactly
    // one cell per step.
    if (!movement.IsMoving() && path.Count > 0 && !endGameFreeze)
    {
      switch (path[pathIndex])
      {
        case "U":
          movement.MoveUp();
          // Firing walk only when that clip isn't already playing avoids restarting the animation
          // on every cell of a straight run.
          if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BossWalkUp"))
          {
            animator.SetBool("right", false);
            animator.SetBool("down", false);
            animator.SetBool("left", false);
            animator.SetBool("up", true);
            animator.SetTrigger("walk");
          }
          // The grid position changes as soon as the step is issued, ahead of the transform, so a
          // path requested mid-step starts from the cell being entered.
          gridY++;
          break;
        case "R":
          movement.MoveRight();
          if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BossWalkRight"))
          {
            animator.SetBool("up", false);
            animator.SetBool("down", false);
            animator.SetBool("left", false);
            animator.SetBool("right", true);
            animator.SetTrigger("walk");
          }
          gridX++;
          break;
        case "D":
          movement.MoveDown();
          if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BossWalkDown"))
          {
            animator.SetBool("up", false);
            animator.SetBool("right", false);
            animator.SetBool("left", false);
            animator.SetBool("down", true);
            animator.SetTrigger("walk");
          }
          gridY--;
          break;
        case "L":
          movement.MoveLeft();
          if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BossWalkLeft"))
          {
            animator.SetBool("up", false);
            animator.SetBool("right", false);
            animator.SetBool("down", false);
            animator.SetBool("left", true);
            animator.SetTrigger("walk");
          }
          gridX--;
          break;
        default:
          break;
      }
      // After the last step the list is cleared instead of advancing the index, so Update stops
      // issuing moves.
      if (path.Count == pathIndex + 1)
      {
        path.Clear();
      }
      else
      {
        pathIndex++;
      }
    }
    if (!interacting)
    {
      // An exact comparison works because Movement lands exactly on whole-unit positions; the
      // interacting flag keeps only one Interact running at a time.
      if (transform.position.x == (int)destination.x)
      {
        if (transform.position.y == (int)destination.y)
        {
          StartCoroutine(Interact());
        }
      }
    }
  }

  public void SetDestination(int x, int y)
  {
    // For example, when the target cell is blocked, the boss heads for whichever free neighbor is
    // closest to itself.
    destination = FindClosestAvailableGridBlock(x, y);
    var blocks = GameControl.astar.FindPath(GameControl.grid, gridX, gridY, (int)this.destination.x , (int)this.destination.y);
    SetBossPath(blocks);
  }

  public Vector2 FindClosestAvailableGridBlock(int x, int y)
  {
    var bossBlock = GameControl.grid.GetBlockAtPoint(gridX, gridY);
    var targetBlock = GameControl.grid.GetBlockAtPoint(x, y);
    // A passable target is used unchanged.
    if(targetBlock.Passable)
    {
      return new Vector2(targetBlock.X, targetBlock.Y);
    }
    
    var neighbors = GameControl.grid.GetBlockNeighbors(targetBlock);
    // This sentinel exceeds any Manhattan distance on the 32 by 18 grid. On ties the first
    // neighbor found is kept, and if no neighbor is passable the blocked target itself is
    // returned.
    var shortestPath = 999;
    var closestGrid = targetBlock;
    foreach (var gridBlock in neighbors.Where(p => p.Passable))
    {
      if (GameControl.astar.GetDistance(bossBlock, gridBlock) < shortestPath)
      {
        shortestPath = GameControl.astar.GetDistance(bossBlock, gridBlock);
        closestGrid = gridBlock;
      }
    }
    return new Vector2(closestGrid.X, closestGrid.Y);
  }

  /// <summary>
  /// Turns consecutive path cells into direction letters, starting from the boss's current cell;
  /// for example, from (3,3) the cells (3,4) and (4,4) become U, R. A pair that doesn't differ
  /// along exactly one axis adds nothing.
  /// </summary>
  private void SetBossPath(List<GridBlock> blocks)
  {
    // The index restarts because the whole step list is replaced.
    pathIndex = 0;
    List<string> path = new List<string>();
    var x = gridX;
    var y = gridY;
    foreach (var block in blocks)
    {
      if (x == block.X && y < block.Y)
      {
        path.Add("U");
        y++;
      }
      else if (x == block.X && y > block.Y)
      {
        path.Add("D");
        y--;
      }
      else if (y == block.Y && x < block.X)
      {
        path.Add("R");
        x++;
      }
      else if (y == block.Y && x > block.X)
      {
        path.Add("L");
        x--;
      }
    }
    this.path = path;
  }

  IEnumerator Interact()
  {
    interacting = true;
    float timer = 0;
    if (!endGameFreeze)
    {
      animator.SetTrigger("interact");
    }
    if (nearestInteractorController.nearestInteractor != null)
    {
      interactionDelay = nearestInteractorController.nearestInteractor.interactable.InteractionDelay();
      audioSource.PlayOneShot(nearestInteractorController.nearestInteractor.interactable.InteractionSound());
      // The boss passes no infection of its own; a returned mark is kept only if no mark with that
      // ID is already held.
      Infection newInfection = nearestInteractorController.nearestInteractor.Interact(null);
      //check to see if this newInfection.ID doesnt exist in this infections
      if (newInfection != null && !infections.Any(x => x.ID == newInfection.ID))
      {
        infections.Add(newInfection);
      }
    }
    // Waits out the delay frame by frame before moving on.
    while (timer < interactionDelay)
    {
      timer += Time.deltaTime;
      yield return null;
    }
    FindNextDestination();
    // While frozen, interacting stays true, so Update never starts another interaction and no new
    // path is set.
    if(!endGameFreeze)
    {
      SetDestination((int)destinations[currentDestination].x, (int)destinations[currentDestination].y);
      interacting = false;
    }
  }

  private void FindNextDestination()
  {
    // Advances round-robin; for example, with 4 destinations index 3 wraps to 0, and the list is
    // reshuffled before the next round starts.
    currentDestination = (currentDestination + 1) % destinations.Count;
    if (currentDestination == 0)
    {
      ShuffleDestinations();
    }
  }
}
