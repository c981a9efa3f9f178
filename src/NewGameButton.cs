/*
 * Press passes the scene name "Lobby" to LevelManager, and the two Set methods recolor this
 * object's Image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class NewGameButton : MonoBehaviour, IButton
{

    /// <summary>
    /// Assigned only in Start, so the color methods need Start to have run first.
    /// </summary>
    Image image;
    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();

    }

    public void Press ()
    {
        LevelManager.NavigationToNewLevel("Lobby");
    }

    public void SetToActive()
    {
        image.color = Color.green;
    }

    public void SetToNotActive()
    {
        image.color = Color.white;
    }
}
