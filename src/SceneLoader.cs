/*
 * Static shortcuts that load the main menu, replay or map editor scene by the names held in Utils.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public static void LoadMainMenu()
    {
        SceneManager.LoadScene(Utils.MAIN_MENU_SCENE);
    }

    public static void LoadReplayScene()
    {
        SceneManager.LoadScene(Utils.REPLAY_SCENE);
    }
    public static void LoadMapEditor()
    {
        SceneManager.LoadScene(Utils.MAP_EDITOR_SCENE);
    }
}
