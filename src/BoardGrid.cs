/*
 * Builds the visual grid as a vertical stack of BoardRow objects, one per y, each holding one Cell
 * per x, and resolves (x, y) locations to cells. Row 0 sits at the bottom, matching how Board and
 * Dot place things.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoardGrid : MonoBehaviour {
    [SerializeField] public GameObject boardRow;
    private GameObject [] rows;
    private int nrows;
    private int ncols;

    private float cellSize;

    // Instantiates and sets the rows that make up the grid
    public void Initialize(List<List<TerrainType>> terrainMap) { 
        this.ncols = terrainMap.Count;
        this.nrows = terrainMap[0].Count;

        AddPadding();

        CreateRows(terrainMap);
    }

    private void AddPadding() {
        int borderWidth = Utils.BOARD_BORDER_WIDTH;
        // Padding equals the border that Board.SetSize and GetMouseTile allow around the cells.
        this.GetComponent<VerticalLayoutGroup>().padding = new RectOffset(borderWidth, borderWidth, borderWidth, borderWidth);
    }

    private void CreateRows(List<List<TerrainType>> terrainMap) {
        // Terrain map should be transposed in order for the simulator format to align with the visual format of the board
        List<List<TerrainType>> terrainMapTransposed = Utils.TransposeSquareMatrix<TerrainType>(terrainMap);

        rows = new GameObject[this.nrows];
        // The layout stacks children top-down in creation order, so rows are made from the highest
        // y down; with 3 rows, rows 2, 1 and 0 are made in that order.
        for(int i = 0; i < rows.Length; i++) {
            int reversedRow = rows.Length - i - 1;
            var row = GameObject.Instantiate<GameObject>(boardRow, this.transform.position, this.transform.rotation, this.gameObject.transform);
            rows[reversedRow] = row;
            row.GetComponent<BoardRow>().Initialize(reversedRow, terrainMapTransposed[reversedRow]);
        }
    }

    public bool ContainsCell(Location loc) {
        return loc.x >= 0 && loc.x < ncols && loc.y >= 0 && loc.y < nrows;
    }

    public BoardRow GetRow(int index) {
        return rows[index].GetComponent<BoardRow>();
    }

    /// <summary>
    /// Picks the row by y and then the cell by x; neither index is bounds-checked.
    /// </summary>
    public Cell GetCell(int x, int y) {
        return GetRow(y).GetCell(x);
    }

    public Cell GetCell(Location loc) {
        return GetCell(loc.x, loc.y);
    }
}
