/*
 * Controls the obstacle details panel, writing an obstacle's health as "current/initial" into its
 * text. The constructor finds the panel and text by name and calls UpdateReplay, which stores the
 * map offset and hides the panel; SetVisible shows or hides it afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObstacleDetailsUpdater
{
    private GameObject mainPanel;
    private Text healthText;
    private Location mapOffset;

    public ObstacleDetailsUpdater()
    {
        mainPanel = GameObject.Find("ObstacleDetails");
        healthText = GameObject.Find("ObstacleDetailsHealthText").GetComponent<Text>();

        UpdateReplay(new Location(0, 0));
    }

    public void UpdateReplay(Location _mapOffset)
    {
        mapOffset = _mapOffset;
        mainPanel.SetActive(false);
    }

    public void UpdateInfo(ObstacleInfo obstacleInfo)
    {
        healthText.text = obstacleInfo.GetHealth() + "/" + obstacleInfo.GetInitialHealth();
    }

    public void SetVisible(bool visible)
    {
        mainPanel.SetActive(visible);
    }
}
