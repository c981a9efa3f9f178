/*
 * Marks a spawn location; callers read its transform position to place players and the boss.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
  public int gridX { get; private set; }
  public int gridY { get; private set; }
}
