/*
 * Lobby slot display: Start caches the ready Text and hides the slot's player icon, and
 * ActivatePlayer, called when a controller takes this slot, writes "Ready" and shows the icon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerLoader : MonoBehaviour
{
    public GameObject ready;

    private Text readyText;

    public GameObject playerIcon;

    void Start()
    {
        readyText = ready.GetComponent<Text>();

        playerIcon.GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// Depends on readyText, which is set in Start, so it must not be called before this
    /// component's Start.
    /// </summary>
    public void ActivatePlayer()
    {
        readyText.text = "Ready";
        playerIcon.GetComponent<SpriteRenderer>().enabled = true;
    }
}
