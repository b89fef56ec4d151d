/*
 * Wraps the scene's Board component and forwards replay, round, selection and map-editor requests
 * to it. The constructor finds and initializes the board and then hides it; only UpdateReplay and
 * ResetMapEditorBoard make it active again. UpdateRoundData rebuilds the board's round data and
 * then draws frame zero.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class BoardUpdater
{
    private GameObject boardObject;
    private Board board;

    /// <summary>
    /// Reused for every UpdateRoundData call; Restart zeroes it each time, so the logged figure
    /// covers only that one rebuild.
    /// </summary>
    Stopwatch timer = new Stopwatch();

    public BoardUpdater()
    {
        // GameObject.Find only returns active objects, so the Board object must be active in the
        // scene when this is constructed; it is hidden only afterwards.
        boardObject = GameObject.Find("Board");

        board = boardObject.GetComponent<Board>();
        board.Initialize();

        boardObject.SetActive(false); // board visuals will be set active once there is something to show
    }

    public void UpdateReplay(List<List<TerrainType>> terrainMap)
    {
        // The object is activated only after the board has been given the new terrain map.
        board.SetVisualsActive(false);
        board.UpdateReplay(terrainMap);
        boardObject.SetActive(true);
    }

    public void ResetMapEditorBoard(Location mapSize)
    {
        // Builds an x-by-y grid of Plains indexed newMap[x][y]; for a mapSize of (3, 2) that is 3
        // inner lists of 2 Plains each. A zero or negative x gives an empty outer list.
        var newMap = new List<List<TerrainType>>();
        for (int i = 0; i < mapSize.x; i++)
        {
            newMap.Add(new List<TerrainType>());
            for (int j = 0; j < mapSize.y; j++)
            {
                newMap[i].Add(TerrainType.Plains);
            }
        }
        board.SetNewBoardSize(newMap);
        boardObject.SetActive(true);
    }

    public void UpdateRoundData(RoundData currentRound, RoundData nextRound, bool fromPreviousRound)
    {
        // Times only the clear-and-rebuild of the board's data structures; the elapsed
        // milliseconds are logged below.
        timer.Restart();

        board.ClearDataStructures(fromPreviousRound);
        board.UpdateDataStructures(currentRound, nextRound, fromPreviousRound);

        timer.Stop();

        Utils.Log("Timer: " + timer.ElapsedMilliseconds);

        UpdateFrame(0);
    }

    public void UpdateFrame(float roundFraction)
    {
        board.UpdateFrame(roundFraction);
    }

    public void HideEntityRanges(EntityInfo entityInfo)
    {
        board.HideEntityRanges(entityInfo);
    }

    public void SelectEntity(EntityInfo entityInfo)
    {
        board.AddVisualsUnitFilter(entityInfo.GetInternalID());
        board.ShowEntityRanges(entityInfo);
    }

    public void UnselectUnit()
    {
        board.RemoveVisualsUnitFilter();
        board.visualsUnitFilter = -1;
    }

    public void SelectNewCell(Location oldCellLocation, Location newCellLocation)
    {
        if (oldCellLocation != null) board.SetCellSelected(oldCellLocation, false);
        if (newCellLocation != null) board.SetCellSelected(newCellLocation, true);
    }

    public void ToggleVisuals()
    {
        board.ToggleVisuals();
    }

    public Location GetMouseTile()
    {
        return board.GetMouseTile();
    }

    public Location GetMapSize()
    {
        return board.GetSize();
    }

    public void AddEntityInMapEditor(EntityInfo entityInfo)
    {
        board.AddEntityInMapEditor(entityInfo);
    }

    public void RemoveEntityInMapEditor(Location location)
    {
        board.RemoveEntityInMapEditor(location);
    }

    public void SetTerrainInMapEditor(Location location, TerrainType terrainType)
    {
        board.SetTerrainInMapEditor(location, terrainType);
    }

    public TerrainType GetTerrain(Location location)
    {
        return board.GetTerrain(location);
    }

    public int GetTotalUnitCount()
    {
        return board.GetTotalUnitCount();
    }

    public int GetTeamUnitCount()
    {
        return board.GetTeamUnitCount();
    }

    public BoardState GetBoardState()
    {
        return board.GetState();
    }

    public string[] GetMapEditorString(Location mapOffset, Symmetry symmetry)
    {
        return board.GetMapEditorString(mapOffset, symmetry);
    }
}
