/*
 * Places a colored square, 0.6 of a cell wide, at the center of one board cell, reading the cell
 * size from the object named "Board", so the board must be sized first.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dot : MonoBehaviour {
    public void Initialize(DotInfo dotInfo, bool active) {
        GetComponent<RectTransform>().sizeDelta = GetPixelSize();
        this.GetComponent<Image>().color = dotInfo.color;

        SetLocation(dotInfo);

        this.gameObject.SetActive(active);
    }

    // Takes in a location and sets the rect transform to be in the right place. Use for setting dot/line location
    private void SetLocation(DotInfo dotInfo) {
        var location = dotInfo.location;
        Vector2 dotPosition = GetCenterPosition(location);

        GetComponent<RectTransform>().anchoredPosition = dotPosition;
    }

    private Vector2 GetCenterPosition(Location location) {
        float squareSize = GameObject.Find("Board").GetComponent<Board>().cellSize;
        // Adds half a cell to reach the center, then the border. Example with cell size 20 and
        // border 10: location (2, 1) gives (60, 40).
        return new Vector2((squareSize * (location.x + 0.5f)) + Utils.BOARD_BORDER_WIDTH, (squareSize * (location.y + 0.5f)) + Utils.BOARD_BORDER_WIDTH);
    }

    private Vector2 GetPixelSize() {
        float squareSize = GameObject.Find("Board").GetComponent<Board>().cellSize;
        float unitSize = 0.6f;
        return new Vector2(squareSize * unitSize, squareSize * unitSize);
    }
}
