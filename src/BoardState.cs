/*
 * Builds a snapshot of the board from live game objects: each unit's current entity info keyed by
 * its location, plus a separate cell-by-cell copy of the terrain grid in new lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoardState
{
  public SortedDictionary<Location, EntityInfo> entityMap;
  public List<List<TerrainType>> terrainMap;

  public BoardState(SortedDictionary<int, GameObject> boardUnits, List<List<TerrainType>> boardTerrain) {
    Debug.Log("Creating board state");
    entityMap = new SortedDictionary<Location, EntityInfo>();
    foreach(var unit in boardUnits) {
      var newEntityInfo = unit.Value.GetComponent<Entity>().GetCurrentInfo();
      // SortedDictionary.Add throws on a duplicate key, so two units reporting the same location
      // make this constructor fail.
      entityMap.Add(newEntityInfo.GetLocation(), newEntityInfo);
    }
    Debug.Log("Finished copying units");
    terrainMap = new List<List<TerrainType>>();
    for(int x = 0; x < boardTerrain.Count; x ++) {
      terrainMap.Add(new List<TerrainType>());
      for(int y = 0; y < boardTerrain[x].Count; y ++) {
        terrainMap[x].Add(boardTerrain[x][y]);
      }
    }
    Debug.Log("Finished copying all.");
  }
};
