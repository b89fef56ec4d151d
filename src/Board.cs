/*
 * Draws a replay board and also serves as the map editor's board model. SetNewBoardSize sizes the
 * board to its container and rebuilds the BoardGrid of cells from a terrain map indexed [x][y].
 * entityMap, attackList, dotMap and lineMap hold per-round objects keyed by unit ID.
 * UpdateDataStructures fills these from a pair of rounds, and UpdateFrame animates them with the
 * fraction of the round elapsed. The visuals switch and unit filter decide which dots and lines
 * are active. The map editor methods edit entities and terrain in place, and GetMapEditorString
 * writes them out as text lines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Board : MonoBehaviour {
    /// <summary>
    /// Prefab cloned by InitGrid; it must carry a BoardGrid component.
    /// </summary>
    [SerializeField] public GameObject gridObject;

    /// <summary>
    /// Prefabs cloned as children of this board; each must carry the matching Entity, Attack, Dot
    /// or Line component.
    /// </summary>
    [SerializeField] public GameObject entity;
    [SerializeField] public GameObject attack;
    [SerializeField] public GameObject dot;
    [SerializeField] public GameObject line;

    /// <summary>
    /// ncols is the outer terrain list's length (x), nrows the inner lists' length (y).
    /// </summary>
    private int nrows;
    private int ncols;

    /// <summary>
    /// Side of one square cell in local units, set by SetSize and read by Dot to place and size
    /// dots.
    /// </summary>
    [HideInInspector] public float cellSize;

    private BoardGrid grid;
    
    // Map from team + internalID to dynamic entity
    private SortedDictionary<int, GameObject> entityMap;
    // List of attacks to be rendered
    private List<GameObject> attackList;
    // Map of dots belonging to a unit. Map from team + internalID to dynamic entity
    private SortedDictionary<int, List<GameObject>> dotMap;
    // Map of lines belonging to a unit
    private SortedDictionary<int, List<GameObject>> lineMap;

    // The static map data
    private List<List<TerrainType>> terrainMap;

    /// <summary>
    /// areVisualsEnabled is the global switch for dots and lines; visualsUnitFilter is the one unit
    /// ID whose visuals show, with -1 meaning every unit.
    /// </summary>
    private bool areVisualsEnabled = true;
    [HideInInspector] public int visualsUnitFilter = -1;

    /// <summary>
    /// Must run first: ClearDataStructures and the Fill methods use these collections and would
    /// throw on null.
    /// </summary>
    public void Initialize() {
        attackList = new List<GameObject>();
        dotMap = new SortedDictionary<int, List<GameObject>>();
        lineMap = new SortedDictionary<int, List<GameObject>>();
        entityMap = new SortedDictionary<int, GameObject>();
        terrainMap = new List<List<TerrainType>>();
    }

    public void UpdateReplay(List<List<TerrainType>> _terrainMap) {
        SetNewBoardSize(_terrainMap);
    }

    /// <summary>
    /// Counts must be set before SetSize divides by them. An empty outer list throws at
    /// terrainMap[0]. The list is kept by reference, so map editor edits write into the caller's
    /// lists.
    /// </summary>
    public void SetNewBoardSize(List<List<TerrainType>> _terrainMap) {
        terrainMap = _terrainMap;
        ncols = terrainMap.Count;
        nrows = terrainMap[0].Count;

        SetSize();
        ClearDataStructures(false);
        InitGrid();
    }

    public Location GetSize() {
        return new Location(ncols, nrows);
    }

    // Calculate the board cell size and board window resolution
    private void SetSize() {
        // Fits the largest square cell into the parent rect minus a border on each side. Example
        // with border 10, a 820 by 620 container and 20 columns by 30 rows: cellSizeX is 800/20 =
        // 40, cellSizeY is 600/30 = 20, so cellSize is 20 and boardSize is 420 by 620.
        var mapContainerSize = this.transform.parent.GetComponent<RectTransform>().rect;
        Vector2 mapContainerSizeVector = new Vector2(mapContainerSize.width, mapContainerSize.height);

        float cellSizeX = (mapContainerSizeVector.x - 2 * Utils.BOARD_BORDER_WIDTH) / ncols;
        float cellSizeY = (mapContainerSizeVector.y - 2 * Utils.BOARD_BORDER_WIDTH) / nrows;

        cellSize = Mathf.Min(cellSizeX, cellSizeY);
        Vector2 boardSize = new Vector2((this.cellSize * ncols) + (2 * Utils.BOARD_BORDER_WIDTH), (this.cellSize * nrows) + (2 * Utils.BOARD_BORDER_WIDTH));
        // sizeDelta is measured against the anchor span, so with anchors spanning the container
        // this board narrows by 400 and keeps its height.
        Vector2 sizeDelta = boardSize - mapContainerSizeVector;

        GetComponent<RectTransform>().sizeDelta = sizeDelta;
    }

    // Instantiates the grid and draws the terrain
    private void InitGrid() {
        // Destroy takes effect at the end of the frame, but the field is replaced at once, so
        // later calls reach the new grid.
        if(grid != null) {
            Destroy(grid.gameObject);
        }

        grid = GameObject.Instantiate<GameObject>(gridObject, this.transform.position, this.transform.rotation, this.gameObject.transform).GetComponent<BoardGrid>();
        grid.Initialize(terrainMap);
    }

    // Map Editor Stuff
    public void RemoveEntityInMapEditor(Location location) {
        // The loop must break right after Remove, because changing a SortedDictionary invalidates
        // its enumerator and the next step would throw.
        foreach(KeyValuePair<int, GameObject> pair in entityMap) {
            if(pair.Value.GetComponent<Entity>().GetCurrentInfo().GetLocation().Equals(location)) { // There may be not more than one lol
                entityMap.Remove(pair.Key);
                Destroy(pair.Value);
                break;
            }
        }
    }

    public void AddEntityInMapEditor(EntityInfo entityInfo) {
        // Clearing the cell first keeps at most one entity per location; Add still throws if
        // another entity already has this internal ID.
        RemoveEntityInMapEditor(entityInfo.GetLocation());
        GameObject newEntity = GameObject.Instantiate<GameObject>(entity, this.transform.position, this.transform.rotation, this.gameObject.transform);
        newEntity.GetComponent<Entity>().InitializeFromMapEditor(entityInfo);
        entityMap.Add(entityInfo.GetInternalID(), newEntity);
    }

    public void SetTerrainInMapEditor(Location location, TerrainType terrainType) {
        // Both the sprite and terrainMap change, so GetTerrain, GetState and GetMapEditorString
        // see the edit.
        grid.GetCell(location).SetTerrain(terrainType);
        terrainMap[location.x][location.y] = terrainType;
    }

    public TerrainType GetTerrain(Location location) {
        return terrainMap[location.x][location.y];
    }

    public int GetTotalUnitCount() {
        return entityMap.Count;
    }

    /// <summary>
    /// Counts only entities whose current team is TeamA.
    /// </summary>
    public int GetTeamUnitCount() {
        int count = 0;
        foreach(KeyValuePair<int, GameObject> pair in entityMap) {
            if(pair.Value.GetComponent<Entity>().GetCurrentInfo().GetTeam() == Team.TeamA) {
                count++;
            }
        }

        return count;
    }

    public BoardState GetState() {
        return new BoardState(entityMap, terrainMap);
    }

    // Clears all game data structures (but not the terrain since that is static)
    public void ClearDataStructures(bool fromPreviousRound) {
        // Doesn't clear entityMap when previous = true since it keeps it for the next round
        if(!fromPreviousRound) {
            // With fromPreviousRound false every entity object goes, which FillEntityMap needs
            // since it Adds each ID afresh.
            foreach(KeyValuePair<int, GameObject> pair in entityMap) {
                Destroy(pair.Value);
            }

            entityMap.Clear();
        }
        
        // Attacks, dots and lines belong to one round and are always removed; dotMap.Add and
        // lineMap.Add in FillVisualLists would throw on a leftover key.
        foreach(GameObject attack in attackList) {
            Destroy(attack);
        }

        attackList.Clear();

        foreach(KeyValuePair<int, List<GameObject>> pair in dotMap) {
            foreach(GameObject dot in pair.Value) {
                Destroy(dot);
            }
        }

        dotMap.Clear();

        foreach(KeyValuePair<int, List<GameObject>> pair in lineMap) {
            foreach(GameObject line in pair.Value) {
                Destroy(line);
            }
        }

        lineMap.Clear();
    }

    // Updates the existing entity map when going forward on the round
    public void UpdateEntityMap(RoundData currentRound, RoundData nextRound) {
        // Updates entityMap to contain entities in nextRound
        List<int> removedIds = new List<int>();
        // Removals and new objects are gathered aside and applied after the loops, since entityMap
        // cannot be modified while it is enumerated.
        SortedDictionary<int, GameObject> newGameObjects = new SortedDictionary<int, GameObject>();
        foreach(KeyValuePair<int, GameObject> pair in entityMap) {
            var gameObject = pair.Value;

            // An entity present in both rounds keeps its object and animates between the two
            // states; if it is missing from either round its object is destroyed and its ID
            // dropped.
            EntityInfo entityInfo = currentRound.GetEntityInfo(pair.Key);
            EntityInfo newEntityInfo = nextRound.GetEntityInfo(pair.Key);

            if(entityInfo != null && newEntityInfo != null) {
                gameObject.GetComponent<Entity>().UpdateRound(entityInfo, newEntityInfo);
                continue;
            } else {
                Destroy(gameObject); // Destroy entity
                removedIds.Add(pair.Key);
            }
        }

        // A unit spawned during the current round gets an object only if nextRound returns info
        // for it; otherwise it is just logged.
        foreach(KeyValuePair<int, EntityInfo> pair in currentRound.entitiesToBeSpawnedNextRound) {
            EntityInfo entityInfo = pair.Value;
            EntityInfo newEntityInfo = nextRound.GetEntityInfo(pair.Key);

            if(newEntityInfo != null) {
                GameObject newGameObject =  GameObject.Instantiate<GameObject>(entity, this.transform.position, this.transform.rotation, this.gameObject.transform);
                newGameObject.GetComponent<Entity>().InitializeFromReplay(entityInfo);
                newGameObject.GetComponent<Entity>().UpdateRound(entityInfo, newEntityInfo);
                newGameObjects.Add(pair.Key, newGameObject);
            } else {
                Debug.Log("Unit " + pair.Key + " spawned this round but not found on the next. Weird.");
            }
        }

        foreach(int id in removedIds) {
            entityMap.Remove(id);
        }

        // Add throws if a spawned ID is already a key in entityMap.
        foreach(KeyValuePair<int, GameObject> pair in newGameObjects) {
            entityMap.Add(pair.Key, pair.Value);
        }
    }

    /// <summary>
    /// Rebuilds every entity object, for units present in the current round and those spawned
    /// during it, so entityMap must start empty. The end state comes from the next round's live
    /// units, else its killed units so a dying unit still has a final state, else null.
    /// </summary>
    public void FillEntityMap(RoundData currentRound, RoundData nextRound) {
        foreach(KeyValuePair<int, EntityInfo> pair in currentRound.entityMap) {
            int entityID = pair.Key;

            EntityInfo entityInfo = currentRound.entityMap[entityID];
            EntityInfo nextEntityInfo = null;
            if(nextRound.entityMap.ContainsKey(entityID)) {
                nextEntityInfo = nextRound.entityMap[entityID];
            } else if(nextRound.entitiesKilledThisRound.ContainsKey(entityID)) {
                nextEntityInfo = nextRound.entitiesKilledThisRound[entityID];
            }
            GameObject gameObject =  GameObject.Instantiate<GameObject>(entity, this.transform.position, this.transform.rotation, this.gameObject.transform);
            gameObject.GetComponent<Entity>().InitializeFromReplay(entityInfo);
            gameObject.GetComponent<Entity>().UpdateRound(entityInfo, nextEntityInfo);
            // Add throws if an ID is in both currentRound.entityMap and
            // entitiesToBeSpawnedNextRound.
            entityMap.Add(entityID, gameObject);
        }

        foreach(KeyValuePair<int, EntityInfo> pair in currentRound.entitiesToBeSpawnedNextRound) {
            int entityID = pair.Key;

            EntityInfo entityInfo = currentRound.entitiesToBeSpawnedNextRound[entityID];
            EntityInfo nextEntityInfo = null;
            if(nextRound.entityMap.ContainsKey(entityID)) {
                nextEntityInfo = nextRound.entityMap[entityID];
            } else if(nextRound.entitiesKilledThisRound.ContainsKey(entityID)) {
                nextEntityInfo = nextRound.entitiesKilledThisRound[entityID];
            }
            GameObject gameObject =  GameObject.Instantiate<GameObject>(entity, this.transform.position, this.transform.rotation, this.gameObject.transform);
            gameObject.GetComponent<Entity>().InitializeFromReplay(entityInfo);
            gameObject.GetComponent<Entity>().UpdateRound(entityInfo, nextEntityInfo);
            entityMap.Add(entityID, gameObject);
        }
    }

    // Fills the attack animation list
    // For now this fills every round, regardless of whether the unit was killed this round
    public void FillAttackList(RoundData nextRound) {
        // One Attack object per attack in the next round, kept so UpdateFrame animates it and
        // ClearDataStructures destroys it.
        foreach(AttackInfo attackInfo in nextRound.attackList) {
            var newAttack = GameObject.Instantiate<GameObject>(attack, this.transform.position, this.transform.rotation, this.gameObject.transform);
            newAttack.GetComponent<Attack>().Initialize(attackInfo);
            attackList.Add(newAttack);
        }
    }

    // Fills the dot and line lists based on the provided round
    public void FillVisualLists(RoundData nextRound) {
        // Only units alive in the next round get dots and lines, and a unit with none gets no key,
        // so UpdateVisuals never visits it.
        foreach(KeyValuePair<int, EntityInfo> pair in nextRound.entityMap) {
            int entityID = pair.Key;

            EntityInfo entityInfo = nextRound.entityMap[entityID];
            // Example: with the filter at 7 and visuals enabled, unit 7's objects start active and
            // unit 3's hidden; with visuals disabled all start hidden.
            bool visualsToggleStateForUnit = (this.visualsUnitFilter == -1 || this.visualsUnitFilter == entityID) && this.areVisualsEnabled;

            // Create dot objects
            if(entityInfo.dots.Count > 0) {
                // Add throws on an existing key, so dotMap must be cleared since the last fill;
                // lineMap below has the same rule.
                dotMap.Add(entityID, new List<GameObject>());
                foreach(DotInfo dotInfo in entityInfo.dots) {
                    GameObject newDot = GameObject.Instantiate<GameObject>(dot, this.transform.position, this.transform.rotation, this.gameObject.transform);
                    // New dots and lines are shown as UpdateVisuals would show them: the global
                    // toggle and the unit filter both apply.
                    newDot.GetComponent<Dot>().Initialize(dotInfo, visualsToggleStateForUnit);
                    dotMap[entityID].Add(newDot);
                }
            }

            // Create line objects
            if(entityInfo.lines.Count > 0) {
                lineMap.Add(entityID, new List<GameObject>());
                foreach(LineInfo lineInfo in entityInfo.lines) {
                    GameObject newLine = GameObject.Instantiate<GameObject>(line, this.transform.position, this.transform.rotation, this.gameObject.transform);
                    newLine.GetComponent<Line>().Initialize(lineInfo, visualsToggleStateForUnit);
                    lineMap[entityID].Add(newLine);
                }
            }
        }
    }

    /// <summary>
    /// true reuses entity objects that already match currentRound; false builds them anew and
    /// expects entityMap emptied by ClearDataStructures(false). Attacks and visuals are always
    /// rebuilt from nextRound.
    /// </summary>
    public void UpdateDataStructures(RoundData currentRound, RoundData nextRound, bool fromPreviousRound) {
        if(fromPreviousRound) {
            UpdateEntityMap(currentRound, nextRound);
        } else {
            // Need to recreate everything
            FillEntityMap(currentRound, nextRound);
        }

        FillAttackList(nextRound);
        FillVisualLists(nextRound);
    }

    // roundFraction is a float between 0 (start) and 1 (end), indicating how far along the current round this frame is
    // We do some quick maths to get how far along any reported entity information is (could be previous round if not currently on it)
    public void UpdateFrame(float roundFraction) {
        // Update Entity Positions
        foreach(KeyValuePair<int, GameObject> pair in entityMap) {
            pair.Value.GetComponent<Entity>().UpdateFrame(roundFraction);
        }

        // Update Attacks
        foreach(GameObject attack in attackList) {
            attack.GetComponent<Attack>().UpdateAttackPanel(roundFraction);
        }
    }

    public void UpdateVisuals() {
        // Same rule FillVisualLists uses: active only when visuals are enabled and the filter is
        // -1 or equals this unit's ID.
        foreach(KeyValuePair<int, List<GameObject>> pair in dotMap) {
            bool visualsToggleStateForUnit = (this.visualsUnitFilter == -1 || this.visualsUnitFilter == pair.Key) && this.areVisualsEnabled;
            foreach(GameObject dot in pair.Value) {
                dot.SetActive(visualsToggleStateForUnit);
            }
        }

        foreach(KeyValuePair<int, List<GameObject>> pair in lineMap) {
            bool visualsToggleStateForUnit = (this.visualsUnitFilter == -1 || this.visualsUnitFilter == pair.Key) && this.areVisualsEnabled;
            foreach(GameObject dot in pair.Value) {
                dot.SetActive(visualsToggleStateForUnit);
            }
        }
    }

    /// <summary>
    /// This and the three setters below each change one input of the visibility rule and reapply it
    /// at once.
    /// </summary>
    public void SetVisualsActive(bool active) {
        this.areVisualsEnabled = active;
        UpdateVisuals();
    }

    public void ToggleVisuals() {
        this.areVisualsEnabled = !this.areVisualsEnabled;
        UpdateVisuals();
    }

    // Add a filter, visuals will only be shown for that unit (or for all units if none)
    public void AddVisualsUnitFilter(int unitID) {
        this.visualsUnitFilter = unitID;
        UpdateVisuals();
    }

    public void RemoveVisualsUnitFilter() {
        this.visualsUnitFilter = -1;
        UpdateVisuals();
    }

    // Show or hide every square the unit can see and attack
    private void ToggleUnitRanges(EntityInfo entityInfo, bool shown) {
        // HideEntityRanges must get the same location and ranges that were shown, or some panels
        // stay on.
        Location location = entityInfo.GetLocation();

        // Set vision range
        if(entityInfo.GetVisionRange() > 0) {
            int visionRange = entityInfo.GetVisionRange();
            // Scans a square of half-width ceil(sqrt(range)), e.g. 4 for range 10, so offsets
            // -4..4 are tested; ContainsCell comes first since GetCell has no bounds check.
            int visionOffset = Mathf.CeilToInt(Mathf.Sqrt(visionRange));
            for(int i = -visionOffset; i <= visionOffset; i++) {
                for(int j = -visionOffset; j <= visionOffset; j++) {
                    Location cellLocation = location.AddOffset(new Location(i,j));
                    if(grid.ContainsCell(cellLocation) && location.DistanceTo(cellLocation) <= visionRange) {
                        grid.GetCell(cellLocation).SetVisionRangePanel(shown);
                    }
                }
            }
        }
        
        // Set attack range
        if(entityInfo.GetMaxAttackRange() > 0) {
            int minAttackRange = entityInfo.GetMinAttackRange();
            int maxAttackRange = entityInfo.GetMaxAttackRange();
            // Ranges here are squared distances. Example with min 4 and max 10: (2,0) at 4 and
            // (3,1) at 10 are marked, (1,1) at 2 and (3,2) at 13 are not; a min of 0 also marks
            // the unit's own cell.
            int attackRangeOffset = Mathf.CeilToInt(Mathf.Sqrt(maxAttackRange));
            
            for(int i = -attackRangeOffset; i <= attackRangeOffset; i++) {
                for(int j = -attackRangeOffset; j <= attackRangeOffset; j++) {
                    int squaredDistance = Math.Abs(i) * Math.Abs(i) + Math.Abs(j) * Math.Abs(j);
                    
                    if(minAttackRange <= squaredDistance && squaredDistance <= maxAttackRange) {
                        Location cellLocation = location.AddOffset(new Location(i, j));
                        if(grid.ContainsCell(cellLocation)) {
                            grid.GetCell(cellLocation).SetAttackRangePanel(shown);
                        }
                    }
                }
            }
        }
    }

    // Wrapper functions as I'm not sure how loops work with passing functions in C#...
    public void ShowEntityRanges(EntityInfo entityInfo) {
        ToggleUnitRanges(entityInfo, true);
    }

    public void HideEntityRanges(EntityInfo entityInfo) {
        ToggleUnitRanges(entityInfo, false);
    }

    /// <summary>
    /// No bounds check: the location must lie inside the grid.
    /// </summary>
    public void SetCellSelected(Location cellLocation, bool selected) {
        grid.GetCell(cellLocation).SetSelectedPanel(selected);
    }

    // Get the Location of the tile the mouse is hovering over
    public Location GetMouseTile() {
        // Returns null with no grid or when the mouse is outside the cells, border included.
        if(grid == null) return null;
        // Hastily copied from somewhere. It gets the position in the current screen resolution, let it be.
        Vector2 position;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(),
		                                                        Input.mousePosition, Camera.main, out position);
		// Measuring from rect.min plus the border makes (0,0) the bottom-left corner of the cells,
		// matching row 0 at the bottom.
		Vector2 coord = position - GetComponent<RectTransform>().rect.min - Vector2.one * Utils.BOARD_BORDER_WIDTH;
        // Math.Floor keeps points left of or below the cells negative: -0.5 gives -1, which
        // ContainsCell rejects, where an int cast would give 0. Example with cell size 20: (45,
        // 20) gives cell (2, 1).
        Location gridPos = new Location((int) Math.Floor(coord.x / cellSize), (int) Math.Floor(coord.y / cellSize));
        if(!grid.ContainsCell(gridPos)) return null;
		return gridPos;
    }

    /// <summary>
    /// A count line comes first so a reader knows how many "x y" lines belong to the block.
    /// </summary>
    private void AddLocationListToMapString(List<string> mapString, List<Location> locationsToAdd) {
        mapString.Add(locationsToAdd.Count.ToString());
        foreach(Location loc in locationsToAdd) {
            mapString.Add(loc.x + " " + loc.y);
        }
    }

    /// <summary>
    /// Line order: "ncols nrows", the offset, the symmetry name, location blocks for mountain,
    /// water, wood, iron and crystal, towns with max health, neutral drops with their type as an
    /// integer, then one "x y" line per base that exists.
    /// </summary>
    public string[] GetMapEditorString(Location mapOffset, Symmetry symmetry) {
        List<string> mapString = new List<string>();
        mapString.Add(ncols + " " + nrows);
        mapString.Add(mapOffset.x + " " + mapOffset.y);
        mapString.Add(symmetry.ToString());

        List<Location> mountainLocations = new List<Location>();
        List<Location> waterLocations = new List<Location>();
        List<Location> woodLocations = new List<Location>();
        List<Location> ironLocations = new List<Location>();
        List<Location> minesLocations = new List<Location>();

        // Cells are scanned x then y; other terrain types are not written.
        for(int i = 0; i < terrainMap.Count; i++) {
            for(int j = 0; j < terrainMap[i].Count; j++) {
                switch(terrainMap[i][j]) {
                    case TerrainType.Mountain:
                        mountainLocations.Add(new Location(i,j));
                        break;
                    case TerrainType.Water:
                        waterLocations.Add(new Location(i,j));
                        break;
                    case TerrainType.WoodSource:
                        woodLocations.Add(new Location(i,j));
                        break;
                    case TerrainType.IronSource:
                        ironLocations.Add(new Location(i,j));
                        break;
                    case TerrainType.CrystalSource:
                        minesLocations.Add(new Location(i,j));
                        break;
                    default:
                        break;
                }
            }
        }

        AddLocationListToMapString(mapString, mountainLocations);
        AddLocationListToMapString(mapString, waterLocations);
        AddLocationListToMapString(mapString, woodLocations);
        AddLocationListToMapString(mapString, ironLocations);
        AddLocationListToMapString(mapString, minesLocations);

        List<EntityInfo> townsInfo = new List<EntityInfo>();
        List<EntityInfo> dropsInfo = new List<EntityInfo>();
        EntityInfo baseAInfo = null;
        EntityInfo baseBInfo = null;
        // Order matters: a town of any team is a town, another neutral entity is a drop, and a
        // TeamA or TeamB entity becomes that team's base, the last in ID order winning.
        foreach(KeyValuePair<int, GameObject> pair in entityMap) {
            EntityInfo entityInfo = pair.Value.GetComponent<Entity>().GetCurrentInfo();
            if(entityInfo.GetEntityType() == EntityType.Town) {
                townsInfo.Add(entityInfo);
            } else if(entityInfo.GetTeam() == Team.Neutral) {
                dropsInfo.Add(entityInfo);
            } else if(entityInfo.GetTeam() == Team.TeamA) {
                baseAInfo = entityInfo;
            } else if(entityInfo.GetTeam() == Team.TeamB) {
                baseBInfo = entityInfo;
            }
        }

        mapString.Add(townsInfo.Count.ToString());
        foreach(EntityInfo entityInfo in townsInfo) {
            mapString.Add(entityInfo.GetLocation().x + " " + entityInfo.GetLocation().y + " " + entityInfo.GetMaxHealth());
        }

        mapString.Add(dropsInfo.Count.ToString());
        foreach(EntityInfo entityInfo in dropsInfo) {
            mapString.Add(entityInfo.GetLocation().x + " " + entityInfo.GetLocation().y + " " + (int) entityInfo.GetEntityType());
        }

        if(baseAInfo != null) {
            mapString.Add(baseAInfo.GetLocation().x + " " + baseAInfo.GetLocation().y);
        }
        if(baseBInfo != null) {
            mapString.Add(baseBInfo.GetLocation().x + " " + baseBInfo.GetLocation().y);
        }

        return mapString.ToArray();
    }
}
