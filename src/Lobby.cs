/*
 * Lobby that seats up to four players. A controller (keyboard "K_" or joysticks "J1_" to "J4_")
 * joins by pressing Action1, and holding vertical up past 0.4 at that moment picks the boss skin.
 * ActivatePlayer gives the joining controller the first empty slot: it builds a PlayerConfig,
 * shows that slot's loader, registers the config with MasterControl and sets the lobby figure's
 * skin. Start resets MasterControl and sets the start button to not active. Only a controller that
 * has already joined can press the start button with Start. Update handles joining before
 * starting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Lobby : MonoBehaviour
{
    public GameObject[] lobbyPeeps;

    private IButton startGameButton;

    /// <summary>
    /// Offset added to the sprite and skin index when the boss toggle is set; for example, slot 1
    /// with the boss toggle uses index 1 + 4 = 5.
    /// </summary>
    private int indexBossPad;

    public PlayerLoader[] playerLoaders = new PlayerLoader[4];
    public bool[] bossToggle = new bool[4];
    /// <summary>
    /// A null entry is a free slot; ControllerPrefixCurrentlyUsed scans this array, so each prefix
    /// can join only once.
    /// </summary>
    private PlayerConfig[] players = new PlayerConfig[4];

    void Start()
    {
        MasterControl.Reset();
        // FindObjectOfType returns null when no StartGameButton is in the scene, and the next line
        // then throws.
        startGameButton = FindObjectOfType<StartGameButton>();
        startGameButton.SetToNotActive();
    }

    void Update()
    {
        HandlePlayerEnterGame();
        HandleStartGame();

    }

    private void HandleStartGame()
    {
        // && binds tighter than ||, so each Start button counts only when its own prefix has
        // already joined.
        if (Input.GetButtonDown("K_Start") && ControllerPrefixCurrentlyUsed("K_") ||
            Input.GetButtonDown("J1_Start") && ControllerPrefixCurrentlyUsed("J1_") ||
            Input.GetButtonDown("J2_Start") && ControllerPrefixCurrentlyUsed("J2_") ||
            Input.GetButtonDown("J3_Start") && ControllerPrefixCurrentlyUsed("J3_") ||
            Input.GetButtonDown("J4_Start") && ControllerPrefixCurrentlyUsed("J4_"))
        {
            startGameButton.Press();
        }
    }

    private void HandlePlayerEnterGame()
    {
        if (Input.GetButtonDown("K_Action1") && !ControllerPrefixCurrentlyUsed("K_"))
        {
            // Up past 0.4 at the moment of pressing marks this controller for the boss skin; any
            // other position clears the mark.
            if (Input.GetAxis("K_Vertical") > 0.4f)
            {
                bossToggle[0] = true;
            }
            else
            {
                bossToggle[0] = false;
            }

            ActivatePlayer("K_");

        }

        if (Input.GetButtonDown("J1_Action1") && !ControllerPrefixCurrentlyUsed("J1_"))
        {
            if (Input.GetAxis("J1_Vertical") > 0.4f)
            {
                bossToggle[0] = true;
            }
            else
            {
                bossToggle[0] = false;
            }

            ActivatePlayer("J1_");
        }

        if (Input.GetButtonDown("J2_Action1") && !ControllerPrefixCurrentlyUsed("J2_"))
        {
            if (Input.GetAxis("J2_Vertical") > 0.4f)
            {
                bossToggle[1] = true;
            }
            else
            {
                bossToggle[1] = false;
            }

            ActivatePlayer("J2_");
        }

        if (Input.GetButtonDown("J3_Action1") && !ControllerPrefixCurrentlyUsed("J3_"))
        {

            if (Input.GetAxis("J3_Vertical") > 0.4f)
            {
                bossToggle[2] = true;
            }
            else
            {
                bossToggle[2] = false;
            }

            ActivatePlayer("J3_");
        }

        if (Input.GetButtonDown("J4_Action1") && !ControllerPrefixCurrentlyUsed("J4_"))
        {

            if (Input.GetAxis("J4_Vertical") > 0.4f)
            {
                bossToggle[3] = true;
            }
            else
            {
                bossToggle[3] = false;
            }

            ActivatePlayer("J4_");
        }
    }

    private void ActivatePlayer(string controllerPrefix)
    {
        // the boss toggle is kept per controller (K_ and J1_ share the first), not per slot
        int toggleIndex = controllerPrefix == "K_" ? 0 : controllerPrefix[1] - '1';
        // Takes the lowest free slot; when all four slots are full the loop ends without adding
        // anyone.
        for (int i = 0; i < players.Length; i++)
        {

            // The toggle index does not depend on i, so every iteration picks the same offset.
            if (bossToggle[toggleIndex] == true)
            {
                indexBossPad = 4;
            }
            else
            {
                indexBossPad = 0;
            }
            if (players[i] == null)
            {
                // Slot index i picks the colour, the infection and the sprite; the start position
                // is fixed at 0,0 and the sprite prefix is empty.
                players[i] = new PlayerConfig(controllerPrefix, string.Empty, i, 0, 0, MasterControl.playerColors[i], new Infection(i, MasterControl.playerColors[i]), MasterControl.instance.playerSprite[i+indexBossPad]);
                Debug.Log("Activating " + "Player" + (i + 1) + " with prefix: " + controllerPrefix);
                playerLoaders[i].ActivatePlayer();

                MasterControl.SetPlayerConfig(players[i]);

                lobbyPeeps[i].GetComponent<Animator>().SetInteger("PlayerSkin", i+indexBossPad);
                // Resets the offset so it cannot carry over to the next join.
                indexBossPad = 0;


                return; // prevent asigning multiple player configs at once
            }
        }
    }

    private bool ControllerPrefixCurrentlyUsed(string prefix)
    {
        foreach (PlayerConfig config in players)
        {
            if (config != null && config.controllerPrefix == prefix)
            {
                return true;
            }
        }
        return false;
    }

    public void Ready()
    {
        // Loads the "Office" scene directly, without going through LevelManager as StartGameButton
        // does.
        SceneManager.LoadScene("Office");
    }
}
