/*
 * Shows or hides a menu panel by enabling or disabling the Image, Text and Button components under
 * it. When an optional second panel is set, that panel always gets the opposite state. Start
 * caches the component arrays once, so SetActive must not run before Start, and children added
 * later are not affected. EnableMenu and DisableMenu are the public entry points, and subclasses
 * extend Start and SetActive.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseMenu : MonoBehaviour {

    [SerializeField]
    private GameObject menu;

    [SerializeField]
    private GameObject mainMenu;

    private Image[] menuImages;
    private Text[] menuText;
    private Button[] menuButtons;

    private Image[] mainMenuImages;
    private Text[] mainMenuText;
    private Button[] mainMenuButtons;

    protected virtual void Start()
    {
        // mainMenu is optional; when it is null its arrays stay null, and SetActive guards them
        // with the same check.
        if(mainMenu != null)
        {
            mainMenuImages = mainMenu.GetComponentsInChildren<Image>();
            mainMenuText = mainMenu.GetComponentsInChildren<Text>();
            mainMenuButtons = mainMenu.GetComponentsInChildren<Button>();
        }
        // Without includeInactive, GetComponentsInChildren collects only components on GameObjects
        // that are active when Start runs.
        menuImages = menu.GetComponentsInChildren<Image>();
        menuText = menu.GetComponentsInChildren<Text>();
        menuButtons = menu.GetComponentsInChildren<Button>();
    }

    protected virtual void SetActive(bool active)
    {
        SetButtons(active, menuButtons);
        SetImages(active, menuImages);
        SetText(active, menuText);
        if (mainMenu != null)
        {
            // The second panel gets the inverted flag, so opening this menu hides it and closing
            // this menu shows it again.
            SetButtons(!active, mainMenuButtons);
            SetImages(!active, mainMenuImages);
            SetText(!active, mainMenuText);
        }
    }

    private void SetButtons(bool active, Button[] buttons)
    {
        foreach (Button button in buttons)
        {
            // Only the component is disabled, not its GameObject, so scripts on those objects keep
            // running.
            button.enabled = active;
        }
    }

    private void SetImages(bool active, Image[] images)
    {
        foreach (Image image in images)
        {
            image.enabled = active;
        }
    }
    private void SetImagesAlpha(Image[] images, float alpha)
    {
        foreach (Image image in images)
        {
            image.canvasRenderer.SetAlpha(alpha);
        }
    }

    private void SetText(bool active, Text[] texts)
    {
        foreach (Text text in texts)
        {
            text.enabled = active;
        }
    }

    private void SetTextAlpha(Text[] texts, float alpha)
    {
        foreach (Text text in texts)
        {
            text.canvasRenderer.SetAlpha(alpha);
        }
    }

    public void EnableMenu()
    {
        SetActive(true);
    }

    public void DisableMenu()
    {
        SetActive(false);
    }
}
