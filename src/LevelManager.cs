/*
 * Moves between scenes for the menu buttons: loads the named scene, or quits for "Quit".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class LevelManager
{
  public static void NavigationToNewLevel(string levelName)
  {
    if (levelName == "Quit")
    {
      Application.Quit();
    }
    else
    {
      SceneManager.LoadScene(levelName);
    }
  }
}
