/*
 * Draws an attack as a rotated, sideways-shifted UI panel between two cell centres with a child
 * progress bar, using the same geometry as Attack. Unlike Attack, it always creates the bar and
 * picks its colour from the team directly. Initialize must run before UpdateAttackPanel, which
 * dereferences the bar created there. Initialize logs the computed pixel ends and the panel rect.
 */
using UnityEngine.UI;
using UnityEngine;

public class AttackBeam : MonoBehaviour
{
    /// <summary>
    /// Private copies of the width and side-offset fractions; changing Attack's values does not
    /// affect this class.
    /// </summary>
    private const float ATTACK_WIDTH = 0.2f;
    private const float SIDE_OFFSET = 0.1f;

    [SerializeField] public GameObject ProgressBarObject;
    private ProgressBar progressBar;

    private float length;
    private float width;

    public void Initialize(AttackInfo info)
    {
        Vector2 origPixel = GetCenterPosition(info.origin);
        Vector2 destPixel = GetCenterPosition(info.dest);
        // Reversing the direction flips the offset, so opposite attacks between the same cells do
        // not overlap.
        AddPixelOffset(ref origPixel, ref destPixel);
        Vector2 centerPosition = (origPixel + destPixel) / 2;
        Debug.Log("Attack from " + info.origin+ " / " + origPixel + " to " + info.dest + " / " + destPixel);
        float dirX = destPixel.x - origPixel.x;
        float dirY = destPixel.y - origPixel.y;
        this.length = Mathf.Sqrt(dirX * dirX + dirY * dirY);
        float dirAngle = Mathf.Atan2(dirY, dirX);
        this.width = GetAttackPanelWidth();
        GetComponent<RectTransform>().sizeDelta = new Vector2(this.length, this.width);
        GetComponent<RectTransform>().anchoredPosition = centerPosition;
        // The local x axis now points toward the destination, making rect.xMin the origin end and
        // rect.xMax the destination end.
        GetComponent<RectTransform>().transform.eulerAngles = new Vector3(0, 0, dirAngle * 180.0f / Mathf.PI);
        Debug.Log("Attack rect: " + GetComponent<RectTransform>().rect.xMin + " " + GetComponent<RectTransform>().rect.yMax
        + " -> " + GetComponent<RectTransform>().rect.xMax + " " + GetComponent<RectTransform>().rect.yMin);
        // Team A is blue and every other value, Neutral included, is red, unlike Team.GetColor,
        // which gives Neutral gray.
        Color color = info.team == Team.TeamA ? Color.blue : Color.red;
        color.a = 0.7f;
        this.progressBar = Instantiate(this.ProgressBarObject, 
                                        transform.position,
                                        transform.rotation,
                                        gameObject.transform).GetComponent<ProgressBar>();
        this.progressBar.Initialize(color, GetComponent<RectTransform>().rect.xMin, new Vector2(0, this.width), dirAngle);
    }

    public void UpdateAttackPanel(float fraction)
    {
        float minX = GetComponent<RectTransform>().rect.xMin;
        float maxX = GetComponent<RectTransform>().rect.xMax;
        // For example, fraction 0.25 keeps the bar at the origin end with half the length, and 1
        // puts it at the destination end with zero length.
        float posX = fraction < 0.5f ? minX : Mathf.Lerp(minX, maxX, 2 * fraction - 1);
        this.progressBar.UpdateLocationAndSize(posX, this.length * (1.0f - 2.0f * Mathf.Abs(fraction - 0.5f)));
    }
    private Vector2 GetCenterPosition(Location location)
    {
        float cellSize = GameObject.Find("Board").GetComponent<Board>().cellSize;
        return new Vector2(cellSize * (location.x + 0.5f) + Utils.BOARD_BORDER_WIDTH, cellSize * (location.y + 0.5f) + Utils.BOARD_BORDER_WIDTH);
    }
    private void AddPixelOffset(ref Vector2 origPixel, ref Vector2 destPixel)
    {
        Vector2 offset = Vector2.Perpendicular(-(destPixel - origPixel));
        float cellSize = GameObject.Find("Board").GetComponent<Board>().cellSize;
        // Caps the offset at a tenth of a cell, e.g. 4 pixels for cellSize 40.
        offset = Vector2.ClampMagnitude(offset, cellSize * SIDE_OFFSET);
        origPixel += offset;
        destPixel += offset;
    }
    private float GetAttackPanelWidth()
    {
        return GameObject.Find("Board").GetComponent<Board>().cellSize * ATTACK_WIDTH;
    }
}
