/*
 * Draws a health bar as a black background holding two child progress bars, red for the health
 * shown now and green for the next round's health, all sized from the board's cell size.
 * Initialize must run before any update call, since it creates both bars.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    /// <summary>
    /// Sizes are fractions of a board cell: the bar is 0.8 of a cell wide and 0.2 tall, offset 0.05
    /// of a cell on y.
    /// </summary>
    private const float HEALTH_BAR_HEIGHT = 0.2f;
    private const float HEALTH_BAR_WIDTH = 0.8f;
    private const float HEALTH_BAR_GAP = 0.05f;

    [SerializeField] public GameObject progressBar;
    private ProgressBar currentRoundBar;
    private ProgressBar nextRoundBar;

    public void Initialize()
    {
        GetComponent<RectTransform>().sizeDelta = GetHealthBarSize();
        GetComponent<RectTransform>().anchoredPosition = GetHealthBarPosition();

        CreateCurrentHealthPanel();
    }

    public void CreateCurrentHealthPanel()
    {
        currentRoundBar = Instantiate(progressBar, transform.position, transform.rotation, gameObject.transform).GetComponent<ProgressBar>();
        currentRoundBar.Initialize(Color.red, GetComponent<RectTransform>().rect.xMin, GetHealthBarSize(), 0);
        // Created second, it is the later sibling and draws over the red bar; when health drops,
        // red shows between the end of the green bar and the interpolated current value.
        nextRoundBar = Instantiate(progressBar, transform.position, transform.rotation, gameObject.transform).GetComponent<ProgressBar>();
        nextRoundBar.Initialize(Color.green, GetComponent<RectTransform>().rect.xMin, GetHealthBarSize(), 0);
    }

    public void UpdateNextRoundHealth(float healthFraction)
    {
        // Length is the fraction times the full width; at cellSize 100 a fraction of 0.5 gives 40
        // pixels.
        nextRoundBar.UpdateSize(GetHealthBarSize().x * healthFraction);
    }

    public void UpdateCurrentRoundHealth(float healthFraction)
    {
        currentRoundBar.UpdateSize(GetHealthBarSize().x * healthFraction);
    }

    public void UpdateTransparency(float alpha)
    {
        // Colours are rebuilt with the given alpha so the whole bar fades along with its entity.
        currentRoundBar.UpdateColor(new Color(1f, 0f, 0f, alpha));
        nextRoundBar.UpdateColor(new Color(0f, 1f, 0f, alpha));
        GetComponent<Image>().color = new Color(0f, 0f, 0f, alpha);
    }

    private Vector2 GetHealthBarSize()
    {
        float cellSize = GameObject.Find("Board").GetComponent<Board>().cellSize;
        return new Vector2(cellSize * HEALTH_BAR_WIDTH, cellSize * HEALTH_BAR_HEIGHT);
    }

    private Vector2 GetHealthBarPosition()
    {
        float cellSize = GameObject.Find("Board").GetComponent<Board>().cellSize;
        return new Vector2(0, cellSize * HEALTH_BAR_GAP);
    }

    public float GetWidth() {
        return HEALTH_BAR_WIDTH;
    }

    public float GetHeight() {
        return HEALTH_BAR_HEIGHT;
    }

    public float GetGap() {
        return HEALTH_BAR_GAP;
    }

    /// <summary>
    /// 0.25 of a cell; Entity and Obstacle remove this from the cell height when placing their
    /// sprite.
    /// </summary>
    public float GetHeightPlusGap() {
        return HEALTH_BAR_HEIGHT + HEALTH_BAR_GAP;
    }
}
