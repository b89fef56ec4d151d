/*
 * Drives the menu bar's visuals toggle button and its game counter label. areVisualsEnabled
 * records the toggle state. EnableVisuals and DisableVisuals set that flag and swap the button's
 * sprite, loaded from Resources on each call, and its background colour; ToggleVisuals switches
 * between the two.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuBarManager
{
    private Image toggleVisiblesBackgroundColor, toggleVisiblesImage;
    private Text gameNumberText;
    private bool areVisualsEnabled;

    public MenuBarManager()
    {
        toggleVisiblesBackgroundColor = GameObject.Find("ToggleVisiblesButton").GetComponent<Image>();
        toggleVisiblesImage = GameObject.Find("ToggleVisiblesImage").GetComponent<Image>();
        gameNumberText = GameObject.Find("GameNumberText").GetComponent<Text>();
        areVisualsEnabled = true;
    }

    /// <summary>
    /// Each replay starts with visuals off and labels the game as "Joc current/total", e.g. "Joc
    /// 2/5".
    /// </summary>
    public void UpdateReplay(int currentGame, int totalGameCount)
    {
        DisableVisuals();
        gameNumberText.text = "Joc " + currentGame + "/" + totalGameCount;
    }

    public void EnableVisuals()
    {
        areVisualsEnabled = true;
        toggleVisiblesImage.overrideSprite = Resources.Load<Sprite>("Textures/MenuBar/debug_on");
        toggleVisiblesBackgroundColor.GetComponent<Image>().color = Color.white;
    }

    public void DisableVisuals()
    {
        areVisualsEnabled = false;
        toggleVisiblesImage.overrideSprite = Resources.Load<Sprite>("Textures/MenuBar/debug_off");
        toggleVisiblesBackgroundColor.GetComponent<Image>().color = Color.black;
    }

    public void ToggleVisuals()
    {
        if (areVisualsEnabled)
        {
            DisableVisuals();
        }
        else
        {
            EnableVisuals();
        }
    }
}
