/*
 * Press passes the name "Quit" to LevelManager, and selection state recolors this object's Image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class QuitGameButton : MonoBehaviour, IButton
{
    Image image;
    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();

    }

    public void Press()
    {
        LevelManager.NavigationToNewLevel("Quit");
    }

    public void SetToActive()
    {
        // Green marks the selected button, and SetToNotActive puts the image back to white.
        image.color = Color.green;
    }

    public void SetToNotActive()
    {
        image.color = Color.white;
    }
}
