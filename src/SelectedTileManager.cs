/*
 * Tracks the selected board cell and whether its details show the entity on it or the tile itself.
 * It keeps the board highlight, the entity range display and the details panels in sync.
 * lastSelectedLocation survives deselection so keyboard movement can continue from it. On each
 * round change, ChangeRoundData reselects: an entity is followed to its new cell by internal ID,
 * and if it is gone the tile at the old location is shown instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedTileManager {
    DetailsPanelManager detailsPanelManager;
    BoardUpdater boardUpdater;
    CellData selectedCellData;
    TileInfoType selectedInfoType;
    /// <summary>
    /// This is separate from selectedCellData and is not cleared by ResetData, so it outlives a
    /// deselection.
    /// </summary>
    Location lastSelectedLocation;

    public SelectedTileManager(DetailsPanelManager _detailsPanelManager, BoardUpdater _boardUpdater) {
        detailsPanelManager = _detailsPanelManager;
        boardUpdater = _boardUpdater;
        ResetData();
    }

    public void UpdateReplay(Location mapSize) {
        ResetData();
        // A new replay starts at the map centre; for example, a 40 by 30 map gives (20, 15).
        lastSelectedLocation = new Location(mapSize.x/2, mapSize.y/2);
    }

    void ResetData() {
        selectedCellData = null;
        SetSelectedInfoType(TileInfoType.EMPTY);
    }

    public Location GetSelectedLocation() {
        return lastSelectedLocation;
    }

    /// <summary>
    /// The entity ranges are hidden and the board highlight cleared before the state is reset. The
    /// last location is kept.
    /// </summary>
    public void RemoveSelectedTile() {
        if (selectedInfoType == TileInfoType.ENTITY) {
            boardUpdater.HideEntityRanges(selectedCellData.GetEntity());
        }
        if (selectedCellData != null) {
            boardUpdater.SelectNewCell(selectedCellData.GetLocation(), null);
        }

        detailsPanelManager.HideAllPanels();
        ResetData();
    }

    public void SetSelectedInfoType(TileInfoType newType) {
        selectedInfoType = newType;
    }

    public void SetSelectedTile(CellData newSelectedCellData, int roundNum, TileInfoType newInfoType) {
        // The old entity's ranges are hidden before selectedCellData is overwritten, and the board
        // receives both the old and the new location. ENTITY is chosen when the requested type
        // allows it and the cell has an entity, otherwise TILE when allowed. When neither applies,
        // the cell changes but the info type stays as it was.
        lastSelectedLocation = newSelectedCellData.GetLocation();
        if (selectedInfoType == TileInfoType.ENTITY) {
            boardUpdater.HideEntityRanges(selectedCellData.GetEntity());
        }
        boardUpdater.SelectNewCell(selectedCellData==null ? null : selectedCellData.GetLocation(), newSelectedCellData.GetLocation());
        selectedCellData = newSelectedCellData;
        if (newInfoType.AllowsEntity() && newSelectedCellData.HasEntity()) {
            SetSelectedInfoType(TileInfoType.ENTITY);
            EntityInfo entityInfo = newSelectedCellData.GetEntity();
            boardUpdater.SelectEntity(entityInfo);
            detailsPanelManager.UpdateInfo(newSelectedCellData, roundNum, TileInfoType.ENTITY);
        } else if (newInfoType.AllowsTile()) {
            SetSelectedInfoType(TileInfoType.TILE);
            boardUpdater.UnselectUnit();
            detailsPanelManager.UpdateInfo(newSelectedCellData, roundNum, TileInfoType.TILE);
        }
    }

    public void SelectClickedTile(RoundData currentRound) {
        Location clickedTile = boardUpdater.GetMouseTile();
        if (clickedTile == null) {
            return;
        }
        // Clicking the cell that is already selected cycles between entity and tile views. Any
        // other cell is selected with ANY, which prefers its entity.
        if (selectedCellData != null && clickedTile.Equals(selectedCellData.GetLocation())) {
            CycleInfoType(currentRound.roundNum);
        } else {
            SetSelectedTile(currentRound.GetCell(clickedTile), currentRound.roundNum, TileInfoType.ANY);
        }
    }
    public bool ContainsCellData() {
        return selectedCellData != null;
    }

    public void CycleInfoType(int roundNum) {
        if (selectedCellData == null) {
            return;
        }
        TileInfoType type = selectedInfoType.GetNextType();
        // The loop skips ENTITY when the cell has none. The counter limits it to 9 steps, so it
        // ends even if GetNextType keeps returning ENTITY.
        int sanityCheck = 10;
        while (--sanityCheck>0 && type == TileInfoType.ENTITY && !selectedCellData.HasEntity()) {
            type = type.GetNextType();
        }
        SetSelectedTile(selectedCellData, roundNum, type);
    }

    public void ChangeRoundData(RoundData newRoundData) {
        if (selectedCellData == null) {
            return;
        }
        Location loc = selectedCellData.GetLocation();
        // With ENTITY selected, the entity's internal ID is looked up in the new round's entity
        // map to find where it now stands.
        if (selectedInfoType == TileInfoType.ENTITY) {
            int id = selectedCellData.GetEntity().GetInternalID();
            if (newRoundData.entityMap.ContainsKey(id)) {
                SetSelectedTile(newRoundData.GetCell(newRoundData.entityMap[id].GetLocation()), newRoundData.roundNum, TileInfoType.ENTITY);
            } else {
                SetSelectedTile(newRoundData.GetCell(loc), newRoundData.roundNum, TileInfoType.TILE);
            }
        } else if (selectedInfoType == TileInfoType.TILE) {
            SetSelectedTile(newRoundData.GetCell(loc), newRoundData.roundNum, TileInfoType.TILE);
        }
    }

}
