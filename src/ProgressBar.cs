using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar pivoted on its left edge, so changing the width grows it to the right from a fixed start.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    private float height;

    // Origin position should be as in a RectTransform anchoring to the element's left
    public void Initialize(Color color, float startPositionX, Vector2 size, float zAngleRads)
    {
        GetComponent<Image>().color = color;

        GetComponent<RectTransform>().pivot = new Vector2(0f, 0.5f);
        GetComponent<RectTransform>().anchoredPosition = new Vector2(startPositionX, 0f);
        GetComponent<RectTransform>().sizeDelta = size;
        GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
        GetComponent<RectTransform>().transform.eulerAngles = new Vector3(0, 0, zAngleRads * 180f / Mathf.PI);

        // The height is stored once, so later updates change only the length.
        height = size.y;
    }

    // Origin position should be as in a RectTransform anchoring to the element's left
    public void UpdateLocationAndSize(float startPositionX, float length)
    {
        GetComponent<RectTransform>().sizeDelta = new Vector2(length, height);
        GetComponent<RectTransform>().anchoredPosition = new Vector2(startPositionX, 0f);
    }

    public void UpdateSize(float length)
    {
        GetComponent<RectTransform>().sizeDelta = new Vector2(length, height);
    }

    public void UpdateColor(Color color)
    {
        GetComponent<Image>().color = color;
    }
}
