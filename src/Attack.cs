/*
 * Draws one attack as a rotated UI panel between the centres of two board cells, shifted sideways
 * so that an attack from B to A sits on the opposite side of the line from one from A to B.
 * Initialize sizes, places and rotates the panel. It adds a child progress bar when the attack
 * type has a beam, and four child splash lines at the destination end when it has a splash effect.
 * UpdateAttackPanel must only be called after Initialize, since it uses the length and the child
 * objects stored there. Cell size is looked up on the object named "Board" each time a pixel value
 * is needed.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

public class Attack : MonoBehaviour
{
    /// <summary>
    /// Panel thickness as a fraction of a cell; AttackAoELine reads this same field for its line
    /// thickness.
    /// </summary>
    public static float ATTACK_WIDTH = 0.2f;
    /// <summary>
    /// Largest sideways shift of the panel, as a fraction of a cell.
    /// </summary>
    public static float SIDE_OFFSET = 0.1f;

    [SerializeField] public GameObject ProgressBarObject;
    [SerializeField] public GameObject LineObject;
    private ProgressBar progressBar;
    private List<AttackAoELine> aoeLines;

    private float length;
    private float width;

    public void Initialize(AttackInfo info)
    {
        Vector2 origPixel = GetCenterPosition(info.origin);
        Vector2 destPixel = GetCenterPosition(info.dest);
        // Both ends move by the same offset, so the length and angle computed below are unchanged
        // and the panel only slides sideways.
        AddPixelOffset(ref origPixel, ref destPixel);
        Vector2 centerPosition = (origPixel + destPixel) / 2;
        float dirX = destPixel.x - origPixel.x;
        float dirY = destPixel.y - origPixel.y;
        this.length = Mathf.Sqrt(dirX * dirX + dirY * dirY);
        // Atan2 gives radians, e.g. a direction of (0, 10) gives pi/2, which becomes 90 degrees
        // when converted below.
        float dirAngle = Mathf.Atan2(dirY, dirX);
        this.width = GetAttackPanelWidth();
        // After the rotation the local x axis points from origin to destination, so rect.xMin is
        // the origin end and rect.xMax the destination end.
        GetComponent<RectTransform>().sizeDelta = new Vector2(this.length, this.width);
        GetComponent<RectTransform>().anchoredPosition = centerPosition;
        GetComponent<RectTransform>().transform.eulerAngles = new Vector3(0, 0, dirAngle * 180.0f / Mathf.PI);
        Color color = info.team.GetColor();
        // Alpha 0.7 keeps overlapping attacks and the board underneath visible.
        color.a = 0.7f;
        if (info.attackType.HasBeam()) {
            this.progressBar = Instantiate(this.ProgressBarObject,
                                            transform.position,
                                            transform.rotation,
                                            gameObject.transform).GetComponent<ProgressBar>();
            // The bar starts at xMin, the origin end of the panel.
            this.progressBar.Initialize(color, GetComponent<RectTransform>().rect.xMin, new Vector2(0, this.width), dirAngle);
        }
        else {
            // Left null so UpdateAttackPanel skips the bar for attacks without a beam.
            this.progressBar = null;
        }
        if (info.attackType.HasSplashEffect()) {
            // close to a 90 degree angle, pixel perfect for 8 directions
            AttackAoELine leftLine = Instantiate(this.LineObject,
                                            transform.position,
                                            transform.rotation,
                                            gameObject.transform).GetComponent<AttackAoELine>();
            leftLine.Initialize(color, GetComponent<RectTransform>().rect.xMax, info.attackType, 45.0f);
            // close to a -90 degree angle, pixel perfect for 8 directions
            AttackAoELine rightLine = Instantiate(this.LineObject,
                                            transform.position,
                                            transform.rotation,
                                            gameObject.transform).GetComponent<AttackAoELine>();
            rightLine.Initialize(color, GetComponent<RectTransform>().rect.xMax, info.attackType, 135.0f);
            // symmetric into the vertical
            AttackAoELine upLine = Instantiate(this.LineObject,
                                            transform.position,
                                            transform.rotation,
                                            gameObject.transform).GetComponent<AttackAoELine>();
            upLine.Initialize(color, GetComponent<RectTransform>().rect.xMax, info.attackType, 90.0f);
            // symmetric into the horizontal
            AttackAoELine downLine = Instantiate(this.LineObject,
                                            transform.position,
                                            transform.rotation,
                                            gameObject.transform).GetComponent<AttackAoELine>();
            downLine.Initialize(color, GetComponent<RectTransform>().rect.xMax, info.attackType, 0.0f);
            // AttackAoELine sets these angles in world space, so the four lines form the same star
            // at the target whatever the attack's direction.
            this.aoeLines = new List<AttackAoELine>() { leftLine, rightLine, upLine, downLine };
        }
        else
        {
            // An empty list rather than null lets the loop in UpdateAttackPanel run without a
            // check.
            this.aoeLines = new List<AttackAoELine>();
        }
    }

    public void UpdateAttackPanel(float fraction)
    {
        float minX = GetComponent<RectTransform>().rect.xMin;
        float maxX = GetComponent<RectTransform>().rect.xMax;
        // The position stays at the origin end for the first half, then slides to the destination
        // end. The size rises from 0 to the full length at 0.5 and falls back to 0 at 1. For
        // example, fraction 0.25 gives xMin with half the length, and 0.75 gives the midpoint with
        // half the length.
        float posX = fraction < 0.5f ? minX : Mathf.Lerp(minX, maxX, 2 * fraction - 1);
        if (this.progressBar != null) {
            this.progressBar.UpdateLocationAndSize(posX, this.length * (1.0f - 2.0f * Mathf.Abs(fraction - 0.5f)));
        }
        foreach(AttackAoELine aoeLine in this.aoeLines)
        {
            aoeLine.UpdateFrame(fraction);
        }
    }
    private Vector2 GetCenterPosition(Location location)
    {
        float cellSize = GameObject.Find("Board").GetComponent<Board>().cellSize;
        // Cell centre plus the board border, e.g. cellSize 40 and x = 2 give 40 * 2.5 + border =
        // 100 + border.
        return new Vector2(cellSize * (location.x + 0.5f) + Utils.BOARD_BORDER_WIDTH, cellSize * (location.y + 0.5f) + Utils.BOARD_BORDER_WIDTH);
    }
    private void AddPixelOffset(ref Vector2 origPixel, ref Vector2 destPixel)
    {
        // Perpendicular of the reversed direction turns it clockwise. For example, a direction of
        // (40, 0) gives (0, -40), which the clamp below shortens to (0, -4) for cellSize 40. A
        // zero-length attack gets no offset.
        Vector2 offset = Vector2.Perpendicular(-(destPixel - origPixel));
        float cellSize = GameObject.Find("Board").GetComponent<Board>().cellSize;
        offset = Vector2.ClampMagnitude(offset, cellSize * Attack.SIDE_OFFSET);
        origPixel += offset;
        destPixel += offset;
    }
    private float GetAttackPanelWidth()
    {
        // For example, cellSize 40 gives an 8 pixel thick panel.
        return GameObject.Find("Board").GetComponent<Board>().cellSize * Attack.ATTACK_WIDTH;
    }
}
