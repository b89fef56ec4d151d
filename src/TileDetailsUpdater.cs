/*
 * Fills the tile details panel with the selected cell's sprite, loaded from Resources by the
 * cell's sprite path. It also shows the cell's location, both as stored and combined with the
 * replay's map offset. UpdateReplay stores the offset and hides the panel, and SetVisible shows or
 * hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileDetailsUpdater {
  GameObject mainPanel;
  Image sprite;
  Text locationText;
  Location mapOffset;

  public TileDetailsUpdater() {
    mainPanel = GameObject.Find("TileDetails");
    sprite = GameObject.Find("TileDetailsSpriteImage").GetComponent<Image>();
    locationText = GameObject.Find("TileDetailsLocationText").GetComponent<Text>();
    UpdateReplay(new Location(0,0));
  }

  public void UpdateReplay(Location _mapOffset) {
    mapOffset = _mapOffset;
    mainPanel.SetActive(false);
  }

  public void UpdateInfo(CellData cellData) {
    Location loc = cellData.GetLocation();
    // overrideSprite replaces the displayed image without changing the Image's assigned sprite.
    sprite.overrideSprite = Resources.Load <Sprite> (cellData.GetSpritePath());
    locationText.text = "Casella " + loc + " (amb offset: " + loc.AddOffset(mapOffset) + ")";
  }

  public void SetVisible(bool visible) {
    mainPanel.SetActive(visible);
  }
}
