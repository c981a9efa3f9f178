/*
 * One player's lobby setup: controller prefix, sprite prefix, slot index, start cell, colour,
 * infection and texture name. Every setter is private and set only in the constructor, so outside
 * code cannot change a config after it is built. Lobby creates one per joined controller, and
 * Player.Initialize reads it.
 */
using UnityEngine;

public class PlayerConfig
{
    public string controllerPrefix { get; private set; }
    public string spritePrefix { get; private set; }
    /// <summary>
    /// Zero-based slot index; Player shows it plus one.
    /// </summary>
    public int playerIndex { get; private set; }
    public int startPositionX { get; private set; }
    public int startPositionY { get; private set; }
    public Color playerColor { get; private set; }
    public Infection infection { get; private set; }
    public string playerTexture { get; private set; }

    public PlayerConfig(string controllerPrefix, string spritePrefix, int playerIndex, int startPositionX, int startPositionY, Color playerColor, Infection infection, string playerTexture)
    {
        this.controllerPrefix = controllerPrefix;
        this.spritePrefix = spritePrefix;
        this.playerIndex = playerIndex;
        this.startPositionX = startPositionX;
        this.startPositionY = startPositionY;
        this.playerColor = playerColor;
        this.infection = infection;
        this.playerTexture = playerTexture;
    }
}
