/*
 * Pause overlay: K_Select toggles it, and while it is open, Action1 from the keyboard or any of
 * the four joysticks returns to the main menu. Showing it sets Time.timeScale to 0 and hiding it
 * sets it back to 1, and isActive tracks which state is current.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ExitMenu : SubMenu
{
    private bool isActive;

    protected override void Start()
    {
        // isActive is set before base.Start because SubMenu.Start calls DisableMenu, which runs
        // this class's SetActive(false) and resets the time scale to 1.
        isActive = false;
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("K_Select"))
        {
            SetActive(!isActive);
        }
        if (Input.GetButtonDown("K_Action1") ||
            Input.GetButtonDown("J1_Action1") ||
            Input.GetButtonDown("J2_Action1") ||
            Input.GetButtonDown("J3_Action1") ||
            Input.GetButtonDown("J4_Action1"))
        {
            if (isActive)
            {
                this.MainMenu();
            }
        }
    }

    protected override void SetActive(bool active)
    {
        if (active)
        {
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = 1.0f;
        }
        isActive = active;
        base.SetActive(active);
    }

    public void MainMenu()
    {
        // Time.timeScale is global and survives a scene load, so it is restored before leaving or
        // the next scene would stay frozen.
        Time.timeScale = 1.0f;
        SceneManager.LoadScene("MainMenu");
    }
}
