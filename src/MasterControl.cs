/*
 * Carries the player set-up from the Lobby to the Office: the four slot colours and the configs of
 * the players who joined are static, so they outlast scene loads, and the instance holds the skin
 * sheet names set in the scene.
 */
using UnityEngine;

public class MasterControl : MonoBehaviour
{
  public static MasterControl instance;
  public static Color[] playerColors = { Color.red, Color.yellow, Color.magenta, Color.cyan };
  public static PlayerConfig[] playerConfigs = new PlayerConfig[4];

  /// <summary>
  /// Sprite sheet names: four player skins, then four boss skins.
  /// </summary>
  public string[] playerSprite;

  private void Awake()
  {
    instance = this;
  }

  public static void Reset()
  {
    playerConfigs = new PlayerConfig[4];
  }

  public static void SetPlayerConfig(PlayerConfig config)
  {
    playerConfigs[config.playerIndex] = config;
  }
}
