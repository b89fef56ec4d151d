/*
 * Builds one row of the board: a Cell per terrain entry, in list order, so a cell's index in the
 * row is its x.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoardRow : MonoBehaviour {
    [SerializeField] public GameObject cell;
    private Cell[] cells;
    private int rowIndex;

    // Instantiates and sets the cells that make up this row
    public void Initialize(int _rowIndex, List<TerrainType> terrainTypes) {
        this.InitVariables(_rowIndex);
        this.CreateCells(terrainTypes);
        
    }

    public void InitVariables(int _rowIndex) {
        this.rowIndex = _rowIndex;
    }

    public void CreateCells(List<TerrainType> terrainTypes) {
        cells = new Cell[terrainTypes.Count];
        for(int i = 0; i < cells.Length; i++) {
            var cell = GameObject.Instantiate<GameObject>(this.cell, this.transform.position, this.transform.rotation, this.gameObject.transform);
            cells[i] = cell.GetComponent<Cell>();
            // Each cell gets this row's index and its own index; InitVariables must have run first
            // so rowIndex is set.
            cell.GetComponent<Cell>().Initialize(rowIndex, i, terrainTypes[i]);
        }
    }

    public Cell GetCell(int index) {
        return cells[index];
    }
}
