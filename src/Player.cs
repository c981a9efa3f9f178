/*
 * Holds one player's grid cell, ID, infection and controller prefix, all taken from a PlayerConfig
 * in Initialize. Initialize places the object at world (x, y), so grid cells match world units one
 * to one. It also colours and labels the indicator text, and passes the texture name to the
 * ReSkinAnimation child.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public GameObject playerIndicator;

    public int gridX { get; set; }
    public int gridY { get; set; }
    public string playerID { get; private set; }
    public Infection infection { get; private set; }
    public string controllerPrefix { get; private set; }

    void Start()
    {
    }

    internal void Initialize(int x, int y, PlayerConfig config)
    {
        gridX = x;
        gridY = y;
        // playerIndex is zero-based, so index 0 becomes "P1".
        playerID = "P" + (config.playerIndex + 1);
        controllerPrefix = config.controllerPrefix;

        transform.position = new Vector2(x, y);

        infection = config.infection;
        TextMesh text = playerIndicator.GetComponent<TextMesh>();
        text.color = config.playerColor;
        text.text = "P" + (config.playerIndex + 1);
        // Moves the indicator onto the "Player" sorting layer so it is drawn on that layer rather
        // than the default one.
        playerIndicator.GetComponent<Renderer>().sortingLayerName = "Player";

        // Use Player Skin
        gameObject.GetComponentInChildren<ReSkinAnimation>().spriteSheetName = config.playerTexture;
    }
}
