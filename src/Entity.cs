/*
 * Draws one unit or building on the board canvas and animates it between two replay rounds.
 * UpdateRound stores the infos for the shown round and the next one, then resets size, sprite,
 * health bar, position and opacity. UpdateFrame takes a round fraction from 0 to 1 and
 * interpolates position, health bar, transparency and size between the two infos. A null
 * next-round info keeps the location, drains health to 0 and fades the sprite out.
 * InitializeFromReplay creates the health bar and must run before UpdateRound;
 * InitializeFromMapEditor places a still sprite with no bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class Entity : MonoBehaviour
{
    /// <summary>
    /// Prefab instantiated as a child by InitializeFromReplay; it must carry a HealthBar component.
    /// </summary>
    [SerializeField] public GameObject healthBarObject;
    private Board board;
    /// <summary>
    /// UpdateFrame reads both infos; a null next-round info means the entity has no state in the
    /// following round.
    /// </summary>
    private EntityInfo currentInfo;
    private EntityInfo nextRoundInfo;
    private HealthBar healthBar;

    /// <summary>
    /// Only the sprite and health bar are set here, and currentInfo stays unset, so UpdateRound
    /// must run before UpdateFrame.
    /// </summary>
    public void InitializeFromReplay(EntityInfo entityInfo)
    {
        SetSprite(entityInfo);
        // The bar is parented to the entity, so it is laid out relative to the sprite.
        healthBar = Instantiate(healthBarObject, transform.position, transform.rotation, gameObject.transform).GetComponent<HealthBar>();
        healthBar.Initialize();
        board = GameObject.Find("Board").GetComponent<Board>();
    }

    /// <summary>
    /// healthBar stays null here, so GetHealthBarHeight returns 0 and the sprite is centred
    /// vertically in its cell.
    /// </summary>
    public void InitializeFromMapEditor(EntityInfo entityInfo)
    {
        currentInfo = entityInfo;
        nextRoundInfo = entityInfo;
        GetComponent<RectTransform>().sizeDelta = GetPixelSize(0f);
        SetSprite(entityInfo);
        SetInitialLocation();
        GetComponent<RectTransform>().anchoredPosition = GetCenterPosition(entityInfo.GetLocation(), 0f);
        board = GameObject.Find("Board").GetComponent<Board>();
    }

    /// <summary>
    /// Order matters: size comes before location because GetCenterPosition reads the pixel size,
    /// and SetHealthBar needs the bar created by InitializeFromReplay.
    /// </summary>
    public void UpdateRound(EntityInfo _currentInfo, EntityInfo _nextRoundInfo)
    {
        currentInfo = _currentInfo;
        nextRoundInfo = _nextRoundInfo;
        GetComponent<RectTransform>().sizeDelta = GetPixelSize(0f);
        SetSprite(currentInfo);
        SetHealthBar();
        SetInitialLocation();
        // Resets alpha to 1 so a fade from the previous round's last frame does not carry over.
        SetOpaque();
        UpdateSize(0f);
    }

    private void SetSprite(EntityInfo entityInfo)
    {
        string spritePath = entityInfo.GetSpritePath();
        GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(spritePath);
    }

    private void SetInitialLocation()
    {
        GetComponent<RectTransform>().anchoredPosition = GetCenterPosition(currentInfo.GetLocation(), 0f);
    }

    private void SetHealthBar()
    {
        // Both bars start at the same fraction; 30 of 40 health gives 0.75 for each.
        float currentHealthFraction = (float)currentInfo.GetCurrentHealth() / currentInfo.GetMaxHealth();
        healthBar.UpdateNextRoundHealth(currentHealthFraction);
        healthBar.UpdateCurrentRoundHealth(currentHealthFraction);
    }

    public void UpdateFrame(float roundFraction)
    {
        UpdateLocation(roundFraction);
        UpdateHealthBar(roundFraction);
        UpdateTransparency(roundFraction);
        UpdateSize(roundFraction);
    }

    private void UpdateLocation(float roundFraction)
    {
        Location currentLocation = currentInfo.GetLocation();
        Location nextLocation = currentLocation;
        if (nextRoundInfo != null)
        {
            nextLocation = nextRoundInfo.GetLocation();
        }

        // This also covers a null next info, since nextLocation then equals the current one, so
        // the position set in UpdateRound is kept.
        if (currentLocation.Equals(nextLocation))
        {
            return;
        }

        Vector2 currentLocationPosition = GetCenterPosition(currentLocation, 0f);
        // The destination uses the size at fraction 1.
        Vector2 nextLocationPosition = GetCenterPosition(nextLocation, 1f);

        Vector2 centerPosition = Vector2.Lerp(currentLocationPosition, nextLocationPosition, roundFraction);
        GetComponent<RectTransform>().anchoredPosition = centerPosition;
    }

    private void UpdateHealthBar(float roundFraction)
    {
        float currentHealthFraction = (float)currentInfo.GetCurrentHealth() / currentInfo.GetMaxHealth();
        // With no next info the bar drains to 0 over the round.
        float nextHealthFraction = 0;
        if (nextRoundInfo != null)
        {
            nextHealthFraction = (float)nextRoundInfo.GetCurrentHealth() / nextRoundInfo.GetMaxHealth();
        }
        // Unchanged health leaves the bars as SetHealthBar left them.
        if (currentHealthFraction.Equals(nextHealthFraction))
        {
            return;
        }

        // Example: 0.8 now and 0.5 next at roundFraction 0.5 gives a red bar of 0.65.
        float currentHealthFractionInterp = Mathf.Lerp(currentHealthFraction, nextHealthFraction, roundFraction);
        healthBar.UpdateCurrentRoundHealth(currentHealthFractionInterp);
        // At fraction 0 the green bar keeps the value SetHealthBar gave it.
        if (roundFraction!=0f)
        {
            healthBar.UpdateNextRoundHealth(nextHealthFraction);
        }
    }

    private void SetOpaque()
    {
        GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        healthBar.UpdateTransparency(1f);
    }

    private void UpdateTransparency(float roundFraction)
    {
        // Alpha is 1 only for ALIVE; any other status counts as hidden.
        float currentAlpha = (currentInfo.GetStatus() == EntityStatus.ALIVE) ? 1 : 0;
        float nextAlpha;
        if (nextRoundInfo == null)
        {
            nextAlpha = 0;
        }
        else
        {
            nextAlpha = (nextRoundInfo.GetStatus() == EntityStatus.ALIVE) ? 1 : 0;
        }
        // Alive in both rounds keeps the full opacity set by SetOpaque.
        if (currentAlpha == 1f && nextAlpha == 1f)
        {
            return;
        }

        float mediumAlpha;
        // An entity hidden in both rounds flashes: alpha rises from 0 to 1 over the first half and
        // falls back to 0 over the second.
        if (currentAlpha == 0f && nextAlpha == 0f)
        {
            mediumAlpha = 1f;
        }
        else
        {
            // Otherwise the midpoint is 0.5, so alive to dead goes 1, 0.5, 0; at roundFraction
            // 0.25 alpha is Lerp(1, 0.5, 0.5) = 0.75.
            mediumAlpha = (currentAlpha + nextAlpha) / 2f;
        }

        float alpha;
        // Each half of the round is remapped to 0..1; fraction 0.75 becomes 2*0.75-1 = 0.5 along
        // the second half.
        if (roundFraction < 0.5)
        {
            alpha = Mathf.Lerp(currentAlpha, mediumAlpha, 2 * roundFraction);
        }
        else
        {
            alpha = Mathf.Lerp(mediumAlpha, nextAlpha, 2 * roundFraction - 1);
        }

        GetComponent<Image>().color = new Color(1f, 1f, 1f, alpha);
        healthBar.UpdateTransparency(alpha);
    }

    private void UpdateSize(float roundFraction)
    {
        GetComponent<RectTransform>().sizeDelta = GetPixelSize(roundFraction);
    }

    public EntityInfo GetCurrentInfo()
    {
        return currentInfo;
    }

    public EntityInfo GetNextRoundInfo()
    {
        return nextRoundInfo;
    }

    /// <summary>
    /// Returns the lower-left offset of the sprite inside its cell, shifted by the board border and
    /// raised to leave room for the health bar above.
    /// </summary>
    private Vector2 GetCenterPosition(Location location, float roundFraction)
    {
        float cellSize = GameObject.Find("Board").GetComponent<Board>().cellSize;
        Vector2 pixelSize = GetPixelSize(roundFraction);

        // Board border size
        float borderSize = Utils.BOARD_BORDER_WIDTH;

        // Compute corner bottom left corner position of the cell
        float xSpare = (cellSize - pixelSize.x) / 2f + borderSize;
        // Example with cellSize 100, a 60-pixel sprite and bar height plus gap 0.25: xSpare is 20
        // plus the border, and ySpare is (75-60)/2 = 7.5 plus the border.
        float ySpare = (cellSize * (1 - GetHealthBarHeight()) - pixelSize.x) / 2f + borderSize;

        return new Vector2(cellSize * location.x + xSpare, cellSize * location.y + ySpare);
    }

    /// <summary>
    /// A fraction of the cell rather than pixels; 0 while no health bar exists.
    /// </summary>
    private float GetHealthBarHeight()
    {
        if (healthBar == null)
        {
            return 0f;
        }
        return healthBar.GetHeightPlusGap();
    }

    private Vector2 GetPixelSize(float roundFraction)
    {
        // Compute the next round canvas pixel size for the entity
        float currentHealthFraction = currentInfo.GetMaxHealth();
        float nextHealthFraction = 0;
        if (nextRoundInfo != null)
        {
            nextHealthFraction = nextRoundInfo.GetMaxHealth();
        }
        float healthPercentage = Mathf.Lerp(currentHealthFraction, nextHealthFraction, roundFraction);
        float cellSize = GameObject.Find("Board").GetComponent<Board>().cellSize;
        float entitySize = 0.6f;
        // The result depends only on cellSize: the sprite is always a square 0.6 of a cell wide.
        return new Vector2(cellSize * entitySize, cellSize * entitySize);
    }
}
