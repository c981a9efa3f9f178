/*
 * Lobby start button: Press asks LevelManager to load the "Office" level, and the active and
 * not-active methods do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartGameButton : MonoBehaviour, IButton
{
    void Start()
    {

    }

    public void Press()
    {
        LevelManager.NavigationToNewLevel("Office");
    }

    public void SetToActive() { }

    public void SetToNotActive() { }
}
