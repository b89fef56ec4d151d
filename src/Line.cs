/*
 * Draws a straight segment between the centres of two board cells as a stretched, rotated UI
 * image, coloured from a LineInfo and shown or hidden by the active flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Line : MonoBehaviour
{
    public void Initialize(LineInfo lineInfo, bool active)
    {
        GetComponent<Image>().color = lineInfo.color;
        SetLocation(lineInfo);
        gameObject.SetActive(active);
    }

    private void SetLocation(LineInfo lineInfo)
    {
        Vector2 origin = GetCenterPosition(lineInfo.origin);
        Vector2 dest = GetCenterPosition(lineInfo.dest);

        // Center
        Vector2 center = (origin+dest)/2;

        // Angle
        float deltaX = dest.x - origin.x;
        float deltaY = dest.y - origin.y;
        float length = Mathf.Sqrt(deltaX*deltaX + deltaY*deltaY);
        // Atan2 gives the direction in radians, converted to degrees for the z rotation; from cell
        // (0,0) to (1,1) at cellSize 100 the length is about 141.4 and the angle 45 degrees.
        float zAngleRads = Mathf.Atan2(deltaY, deltaX);

        // Width
        float width = GetLineWidth();

        GetComponent<RectTransform>().sizeDelta = new Vector2(length, width);
        GetComponent<RectTransform>().anchoredPosition = center;
        GetComponent<RectTransform>().transform.eulerAngles = new Vector3(0, 0, zAngleRads * 180f / Mathf.PI);
    }

    private Vector2 GetCenterPosition(Location location)
    {
        float cellSize = GameObject.Find("Board").GetComponent<Board>().cellSize;

        // Board border size
        float borderSize = Utils.BOARD_BORDER_WIDTH;

        // Adding 0.5 gives the cell centre rather than its corner.
        return new Vector2(cellSize * (location.x + 0.5f) + borderSize, cellSize * (location.y + 0.5f) + borderSize);
    }

    private float GetLineWidth()
    {
        float cellSize = GameObject.Find("Board").GetComponent<Board>().cellSize;
        return cellSize * 0.3f;
    }
}
