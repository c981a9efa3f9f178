using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;


public class MainMenu : MonoBehaviour
{
    private string primaryControllerPrefix = string.Empty;

    private NewGameButton newGameButton;
    private QuitGameButton quitGameButton;
    private GameObject pressStart;

    // automatic navigation (control via axis)
    private List<IButton> buttons = new List<IButton>();
    private int buttonIndex = 0;
    private IButton activeButton;

    // const variable to guarantee same values on all axis locks
    private const float AXIS_LOCK_TIME = 0.15f;

    // axis lock handling
    private Dictionary<string, float> axisLockCount = new Dictionary<string, float>() {
        {"K_Vertical", 0.0f},
        {"J1_Vertical", 0.0f},
        {"J2_Vertical", 0.0f},
        {"J3_Vertical", 0.0f},
        {"J4_Vertical", 0.0f}
    };

    private void Start()
    {
        pressStart = GameObject.Find("Press Start");

        // find all buttons and add them to an specific order
        newGameButton = FindObjectOfType<NewGameButton>();
        buttons.Add(newGameButton);

        quitGameButton = FindObjectOfType<QuitGameButton>();
        buttons.Add(quitGameButton);

        newGameButton.gameObject.SetActive(false);
        quitGameButton.gameObject.SetActive(false);
    }

    private void CalculateAxisLockedRelease()
    {
        foreach (string axis in axisLockCount.Keys.ToList())
        {
            // if nothing to do go to next axis
            if (axisLockCount[axis] == 0.0f)
            {
                continue;
            }

            // in case count is negative reset to 0.0f
            if (axisLockCount[axis] < 0.0f)
            {
                axisLockCount[axis] = 0.0f;
            } // reduce current value by deltaTime until 0.0f is reached
            else if (axisLockCount[axis] > 0.0f)
            {
                axisLockCount[axis] -= Time.deltaTime;
            }
        }
    }

    private void Update()
    {
        // begin navigation with input only activate menu if button is pressed
        if (primaryControllerPrefix != string.Empty)
        {
            CalculateAxisLockedRelease();
            HandleMenuNavigation();
        }

        // handle setup of primary input
        if (primaryControllerPrefix == string.Empty)
        {
            SetPrimaryControllerPrefix();
        }
    }

    private void HandleMenuNavigation()
    {
        // handle vertical axis
        if (axisLockCount[primaryControllerPrefix + "Vertical"] == 0.0f)
        {
            if (Input.GetAxisRaw(primaryControllerPrefix + "Vertical") == 1.0f) {
                axisLockCount[primaryControllerPrefix + "Vertical"] = AXIS_LOCK_TIME;
                ActivatePreviousButton();
            }
            else if (Input.GetAxisRaw(primaryControllerPrefix + "Vertical") == -1.0f)
            {
                axisLockCount[primaryControllerPrefix + "Vertical"] = AXIS_LOCK_TIME;
                ActivateNextButton();
            }
        }

        // activat menu for navigation
        if (Input.GetButtonDown(primaryControllerPrefix + "Start") || Input.GetButtonDown(primaryControllerPrefix + "Action1"))
        {
            activeButton.Press();
        }
    }

    private void ActivateNextButton()
    {
        // check if end of list is reached
        if (buttonIndex + 1 == this.buttons.Count)
        {
            activeButton.SetToNotActive();

            buttonIndex = 0;
            activeButton = buttons[buttonIndex];
            activeButton.SetToActive();
        }
        else // index inkrement and activate next button
        {
            activeButton.SetToNotActive();

            buttonIndex++;
            activeButton = buttons[buttonIndex];
            activeButton.SetToActive();
        }
    }

    private void ActivatePreviousButton()
    {
        // check if start of list is reached
        if (buttonIndex - 1 == -1)
        {
            activeButton.SetToNotActive();

            buttonIndex = this.buttons.Count - 1;
            activeButton = buttons[buttonIndex];
            activeButton.SetToActive();
        }
        else // index decrement and activate  previous button
        {
            activeButton.SetToNotActive();

            buttonIndex--;
            activeButton = buttons[buttonIndex];
            activeButton.SetToActive();
        }
    }

    /// <summary>
    /// Wait until one player has pressed start button, assign activate input and remove press start
    /// </summary>
    private void SetPrimaryControllerPrefix()
    {
        // already populated
        if (this.primaryControllerPrefix != string.Empty)
        {
            return;
        }

        // find pressed input to grant access to menu
        if (Input.GetButtonDown("K_Start"))
        {
            this.primaryControllerPrefix = "K_";
            ActivateMenu();
        } 
        else if (Input.GetButtonDown("J1_Start"))
        {
            this.primaryControllerPrefix = "J1_";
            ActivateMenu();
        }
        else if (Input.GetButtonDown("J2_Start"))
        {
            this.primaryControllerPrefix = "J2_";
            ActivateMenu();
        }
        else if (Input.GetButtonDown("J3_Start"))
        {
            this.primaryControllerPrefix = "J3_";
            ActivateMenu();
        }
        else if (Input.GetButtonDown("J4_Start"))
        {
            this.primaryControllerPrefix = "J4_";
            ActivateMenu();
        }
    }

    /// <summary>
    /// Hide press start and activate game menu
    /// </summary>
    private void ActivateMenu()
    {
        pressStart.SetActive(false);

        newGameButton.gameObject.SetActive(true);
        quitGameButton.gameObject.SetActive(true);

        activeButton = buttons[buttonIndex];
        activeButton.SetToActive();
    }
}
