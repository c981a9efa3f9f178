/*
 * Static factory that instantiates the grid block, player and boss prefabs at the origin and then
 * calls each new object's Initialize with grid coordinates. Awake stores this component in a
 * static field, so the Create methods work only after it has woken, and a later instance replaces
 * the earlier one.
 */
using UnityEngine;

public class ObjectFactory : MonoBehaviour
{
    protected static ObjectFactory instance;

    public GridBlock gridBlockPrefab;
    public Player playerPrefab;
    public Boss bossPrefab;

    private void Awake()
    {
        instance = this;
    }

    public static GridBlock CreateGridBlock(int x, int y, bool passable)
    {
        // Spawned at the origin; Initialize is responsible for placing the object (Player's
        // Initialize moves it to (x, y)).
        GridBlock block = Instantiate(instance.gridBlockPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        block.Initialize(x, y, passable);

        return block;
    }

    public static Player CreatePlayer(int x, int y, PlayerConfig config)
    {
        Player player = Instantiate(instance.playerPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        player.Initialize(x, y, config);

        return player;
    }

    public static Boss CreateBoss(int x, int y)
    {
        Boss boss = Instantiate(instance.bossPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        boss.Initialize(x, y);

        return boss;
    }
}
