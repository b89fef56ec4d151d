/*
 * Draws one board cell: a background color, a terrain sprite child that SetTerrain swaps, and
 * three translucent overlay panels that start hidden and that Board turns on for vision range,
 * attack range and selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cell : MonoBehaviour {
    [SerializeField] public GameObject spriteImage;
    private int rowIndex;
    private int colIndex;

    // Overlay panels
    private GameObject visionRangePanel;
    private GameObject attackRangePanel;
    private GameObject selectedCellPanel;

    // Terrain image
    private Image sprite;

    public void Initialize(int _rowIndex, int _colIndex, TerrainType terrainType) {
        // The sprite is created before SetTerrain, which writes to it, and the panels after it, so
        // as later siblings they draw on top of the terrain.
        this.InitVariables(_rowIndex, _colIndex);

        sprite = GameObject.Instantiate<GameObject>(spriteImage, this.transform.position, this.transform.rotation, this.gameObject.transform).GetComponent<Image>();
        sprite.GetComponent<RectTransform>().sizeDelta = new Vector2(-3, -3);
        GetComponent<Image>().color = new Color(0.6431373f, 0.8901961f, 0.1725490f);

        SetTerrain(terrainType);
        CreatePanels();
    }

    private void InitPanel(ref GameObject panel, string name, Color color) {
        // Stretches a new Image over the whole cell at 30% opacity: anchors from (0,0) to (1,1)
        // with a zero sizeDelta fill the parent. The panel is written through ref so the caller's
        // field holds it.
        panel = new GameObject(name);
        panel.transform.SetParent(transform);
        panel.AddComponent<CanvasRenderer>();
        Image image = panel.AddComponent<Image>();
        color.a = 0.3f;
        image.color = color;
        panel.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        panel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        panel.GetComponent<RectTransform>().anchorMin = Vector2.zero;
        panel.GetComponent<RectTransform>().anchorMax = Vector2.one;
        panel.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        panel.GetComponent<RectTransform>().localScale = Vector2.one;
        panel.SetActive(false);
    }

    // Create the overlay panels to show vision range, attack range, and selected cell
    private void CreatePanels() {
        InitPanel(ref visionRangePanel, "Vision Range Panel", Color.white);
        InitPanel(ref attackRangePanel, "Attack Range Panel", new Color(1, 0, 1));
        InitPanel(ref selectedCellPanel, "Selected Panel", Color.black);
    }

    public void InitVariables(int _rowIndex, int _colIndex) {
        this.rowIndex = _rowIndex;
        this.colIndex = _colIndex;
    }

    public void SetTerrain(TerrainType terrainType) {
        // None hides the sprite by making it transparent and removing any override; other types
        // use a white tint so the loaded sprite keeps its own colors.
        if(terrainType == TerrainType.None) {
            sprite.color = Color.clear;
            sprite.overrideSprite = null;
            return;
        }

        sprite.color = Color.white;
        SetSprite(TerrainTypeMethods.GetSpritePath(terrainType));
    }

    private void SetSprite(string spritePath) {
        // Resources.Load returns null when no sprite exists at the path, leaving the image without
        // an override.
        sprite.overrideSprite = Resources.Load<Sprite>(spritePath);
    }

    public void SetVisionRangePanel(bool visible) {
        visionRangePanel.SetActive(visible);
    }

    public void SetAttackRangePanel(bool visible) {
        attackRangePanel.SetActive(visible);
    }

    public void SetSelectedPanel(bool visible) {
        selectedCellPanel.SetActive(visible);
    }
}
