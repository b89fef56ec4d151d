/*
 * Draws an obstacle on the board canvas at a size that grows with its initial health and, in
 * replays, with a health bar that animates between rounds. InitializeFromReplay sizes the
 * obstacle, adds the bar and places it. UpdateRound swaps in the round's infos and resets the bar,
 * and UpdateFrame interpolates only the bar, since obstacles keep their location. The map editor
 * path creates no bar.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    [SerializeField] public GameObject healthBar;
    private ObstacleInfo currentInfo;
    private ObstacleInfo nextRoundInfo;
    private GameObject healthBarInstance;

    public void InitializeFromReplay(ObstacleInfo obstacleInfo)
    {
        currentInfo = obstacleInfo;
        nextRoundInfo = obstacleInfo;
        // Size is set first because GetCenterPosition reads it, and SetLocation runs after the bar
        // exists so the vertical offset leaves room for it.
        GetComponent<RectTransform>().sizeDelta = GetPixelSize();
        healthBarInstance = Instantiate(healthBar, transform.position, transform.rotation, gameObject.transform);
        healthBarInstance.GetComponent<HealthBar>().Initialize();
        SetLocation();
    }

    public void UpdateRound(ObstacleInfo _currentInfo, ObstacleInfo _nextRoundInfo)
    {
        currentInfo = _currentInfo;
        nextRoundInfo = _nextRoundInfo;
        // Uses healthBarInstance, so it needs InitializeFromReplay to have run first.
        SetHealthBar();
    }

    public void InitializeFromMapEditor(ObstacleInfo obstacleInfo)
    {
        currentInfo = obstacleInfo;
        nextRoundInfo = obstacleInfo;
        GetComponent<RectTransform>().sizeDelta = GetPixelSize();
        // No health bar is made here, so GetHealthBarHeight returns 0 and the obstacle is centred
        // in its cell.
        SetLocation();
    }

    private void SetLocation()
    {
        Location location = currentInfo.GetLocation();
        Vector2 position = GetCenterPosition(location);
        GetComponent<RectTransform>().anchoredPosition = position;
    }

    private void SetHealthBar()
    {
        float healthFraction = currentInfo.GetHealthFraction();
        healthBarInstance.GetComponent<HealthBar>().UpdateNextRoundHealth(healthFraction);
        healthBarInstance.GetComponent<HealthBar>().UpdateCurrentRoundHealth(healthFraction);
    }

    public void UpdateFrame(float roundFraction)
    {
        UpdateHealthBar(roundFraction);
    }

    private void UpdateHealthBar(float roundFraction)
    {
        float currentHealthFraction = currentInfo.GetHealthFraction();
        // A null next info drains the bar to 0 over the round.
        float nextHealthFraction = 0;
        if (nextRoundInfo != null)
        {
            nextHealthFraction = nextRoundInfo.GetHealthFraction();
        }
        if (currentHealthFraction.Equals(nextHealthFraction))
        {
            return;
        }

        float currentHealthFractionInterp = Mathf.Lerp(currentHealthFraction, nextHealthFraction, roundFraction);
        healthBarInstance.GetComponent<HealthBar>().UpdateCurrentRoundHealth(currentHealthFractionInterp);
        // At fraction 0 the green bar keeps the value SetHealthBar gave it.
        if (roundFraction!=0f)
        {
            healthBarInstance.GetComponent<HealthBar>().UpdateNextRoundHealth(nextHealthFraction);
        }
    }

    public ObstacleInfo GetCurrentInfo()
    {
        return currentInfo;
    }

    private Vector2 GetCenterPosition(Location location)
    {
        float cellSize = GameObject.Find("Board").GetComponent<Board>().cellSize;
        Vector2 pixelSize = GetPixelSize();
        
        // Board border size
        float borderSize = Utils.BOARD_BORDER_WIDTH;

        // Compute corner bottom left corner position of the cell
        float xSpare = (cellSize - pixelSize.x) / 2f + borderSize;
        float ySpare = (cellSize * (1 - GetHealthBarHeight()) - pixelSize.x) / 2f + borderSize;

        return new Vector2(cellSize * location.x + xSpare, cellSize * location.y + ySpare);
    }

    private float GetHealthBarHeight()
    {
        if (healthBarInstance == null)
        {
            return 0f;
        }
        return healthBarInstance.GetComponent<HealthBar>().GetHeightPlusGap();
    }

    /// <summary>
    /// Maps initial health on a log scale to a square side between 0.3 and 0.7 of a cell.
    /// </summary>
    private Vector2 GetPixelSize()
    {
        float cellSize = GameObject.Find("Board").GetComponent<Board>().cellSize;
        float MIN_RELATIVE_CTERM = 0.3f;
        float MAX_RELATIVE_CTERM = 0.7f;
        float MIN_INITIAL_HEALTH = 10f;
        float MAX_INITIAL_HEALTH = 500f;
        // Clamping keeps the logarithm finite and the size in range: health 1 is treated as 10,
        // and 1000 as 500.
        float clampedInitialHealth = Mathf.Clamp(currentInfo.GetInitialHealth(), MIN_INITIAL_HEALTH, MAX_INITIAL_HEALTH);
        // Example: health 100 gives ln(10)/ln(50) ≈ 0.589 of the range, so cterm ≈ 0.3 + 0.4*0.589
        // ≈ 0.535.
        float cterm = MIN_RELATIVE_CTERM + (MAX_RELATIVE_CTERM - MIN_RELATIVE_CTERM) * 
            (Mathf.Log(clampedInitialHealth) - Mathf.Log(MIN_INITIAL_HEALTH)) / (Mathf.Log(MAX_INITIAL_HEALTH) - Mathf.Log(MIN_INITIAL_HEALTH));
        return new Vector2(cellSize * cterm, cellSize * cterm);
    }
}
