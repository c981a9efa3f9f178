/*
 * Creates a player at spawn point i for each filled config slot i, reading GameControl.instance,
 * so GameControl's Start must already have run.
 */
using UnityEngine;

public class SpawnSystem : MonoBehaviour
{
   private SpawnPoint[] spawnPoints;

  private void Start()
  {
    spawnPoints = GameControl.instance.playerSpawnPoints;
    for (int i = 0; i < GameControl.instance.numberOfPlayers; i++)
    {
      PlayerConfig playerConfig = MasterControl.playerConfigs[i];
      if (playerConfig != null)
      {
        ObjectFactory.CreatePlayer((int)spawnPoints[i].transform.position.x, (int)spawnPoints[i].transform.position.y, playerConfig);
      }
    }
  }
}
