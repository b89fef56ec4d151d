/*
 * Runs the map editor scene. It finds the UI controls at start, turns mouse presses and drags on
 * the board into terrain and entity edits, and reads and writes map text files. Painting and
 * placing go through SetTerrainAtTile or AddEntityAtTile, which apply each edit to the clicked
 * tile and to its mirror under the chosen symmetry. AfterMapStateChanged then decides whether
 * saving is allowed. A drag snapshots the board at mouse-down, so UpdateTerrainRectangle can paint
 * tiles entering the rectangle and restore tiles leaving it. BoardUpdater holds the board itself;
 * this class keeps only the editor's UI and drag state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SFB;
using System.IO;

public class MapEditorManager : MonoBehaviour
{
    /// <summary>
    /// Tint for the highlighted selector button; SelectItem resets the previously highlighted
    /// button to clear.
    /// </summary>
    private static Color selectedEntityButtonColor = new Color(0.9254902f, 0.85490197f, 0.0627451f);

    /// <summary>
    /// Which button drives the current press: -1 for none, 0 for left (paint or place) and 1 for
    /// right (erase); UpdateTerrainRectangle reads it to decide what to do with tiles a drag newly
    /// covers.
    /// </summary>
    private int mouseButtonClicked = -1;
    private Text widthText, heightText, symmetryText;
    private InputField widthInputField, heightInputField;
    private Dropdown symmetryDropdown;
    private GameObject unitSelectorGroup;
    /// <summary>
    /// Maps each selectable item to its selector button's Image so SelectItem can move the
    /// highlight; any item passed to SelectItem must be a key here.
    /// </summary>
    private Dictionary<SelectedItem, Image> selectedItemBackgrounds;
    private InputField townLoyaltyInputField;
    private GameObject saveMapGroup;
    private InputField xOffsetInputField, yOffsetInputField;
    private Text saveMapText;
    private BoardUpdater boardUpdater;

    /// <summary>
    /// Corner where the current drag began and the tile the drag last reached; both are null when
    /// no drag is active, which is how CheckMouseMoved ignores motion.
    /// </summary>
    private Location selectionStartingTile, previousHoveredTile;
    /// <summary>
    /// Board snapshot taken at drag start, used to put back tiles that leave the drag rectangle; it
    /// is null outside a drag.
    /// </summary>
    private BoardState cachedBoardState;
    /// <summary>
    /// A value of -1 means no map has been created yet, so the size labels are never flagged red
    /// before the first map.
    /// </summary>
    private int currentMapWidth = -1, currentMapHeight = -1;
    private Symmetry symmetry = Symmetry.NONE;
    private SelectedItem selectedItem;
    /// <summary>
    /// Set by AfterMapStateChanged; SaveMapToFile does nothing while it is false.
    /// </summary>
    private bool canSaveCurrentState;

    /// <summary>
    /// Looks up every UI control by GameObject name, so each named object must exist in the scene.
    /// GameObject.Find returns only active objects, which is why each group is hidden only after
    /// the lookups that come before it.
    /// </summary>
    void Start()
    {
        widthText = GameObject.Find("WidthText").GetComponent<Text>();
        heightText = GameObject.Find("HeightText").GetComponent<Text>();
        symmetryText = GameObject.Find("SymmetryText").GetComponent<Text>();
        widthInputField = GameObject.Find("WidthInputField").GetComponent<InputField>();
        heightInputField = GameObject.Find("HeightInputField").GetComponent<InputField>();
        symmetryDropdown = GameObject.Find("SymmetryDropdown").GetComponent<Dropdown>();
        unitSelectorGroup = GameObject.Find("UnitSelectorGroup");
        selectedItemBackgrounds = new Dictionary<SelectedItem, Image>();
        selectedItemBackgrounds.Add(SelectedItem.Plains, GameObject.Find("PlainsSelectorButton").GetComponent<Image>());
        selectedItemBackgrounds.Add(SelectedItem.Mountain, GameObject.Find("MountainSelectorButton").GetComponent<Image>());
        selectedItemBackgrounds.Add(SelectedItem.Water, GameObject.Find("WaterSelectorButton").GetComponent<Image>());
        selectedItemBackgrounds.Add(SelectedItem.WoodSource, GameObject.Find("WoodSourceSelectorButton").GetComponent<Image>());
        selectedItemBackgrounds.Add(SelectedItem.IronSource, GameObject.Find("IronSourceSelectorButton").GetComponent<Image>());
        selectedItemBackgrounds.Add(SelectedItem.CrystalSource, GameObject.Find("CrystalSourceSelectorButton").GetComponent<Image>());
        selectedItemBackgrounds.Add(SelectedItem.Town, GameObject.Find("TownSelectorButton").GetComponent<Image>());
        selectedItemBackgrounds.Add(SelectedItem.Scout, GameObject.Find("ScoutSelectorButton").GetComponent<Image>());
        selectedItemBackgrounds.Add(SelectedItem.Soldier, GameObject.Find("SoldierSelectorButton").GetComponent<Image>());
        selectedItemBackgrounds.Add(SelectedItem.Archer, GameObject.Find("ArcherSelectorButton").GetComponent<Image>());
        selectedItemBackgrounds.Add(SelectedItem.Knight, GameObject.Find("KnightSelectorButton").GetComponent<Image>());
        selectedItemBackgrounds.Add(SelectedItem.Mage, GameObject.Find("MageSelectorButton").GetComponent<Image>());
        selectedItemBackgrounds.Add(SelectedItem.Tower, GameObject.Find("TowerSelectorButton").GetComponent<Image>());
        selectedItemBackgrounds.Add(SelectedItem.TeamABase, GameObject.Find("TeamABaseSelectorButton").GetComponent<Image>());
        selectedItemBackgrounds.Add(SelectedItem.TeamBBase, GameObject.Find("TeamBBaseSelectorButton").GetComponent<Image>());
        townLoyaltyInputField = GameObject.Find("TownLoyaltyInputField").GetComponent<InputField>();
        unitSelectorGroup.SetActive(false);
        saveMapGroup = GameObject.Find("SaveMapGroup");
        xOffsetInputField = GameObject.Find("xOffsetInputField").GetComponent<InputField>();
        yOffsetInputField = GameObject.Find("yOffsetInputField").GetComponent<InputField>();
        saveMapText = GameObject.Find("SaveMapText").GetComponent<Text>();
        saveMapGroup.SetActive(false);
        boardUpdater = new BoardUpdater();

        // Starts with Mountain highlighted; historicUnitCount is reset so entity ids in this scene
        // start from 0.
        SelectItem(SelectedItem.Mountain);
        EntityInfo.historicUnitCount = 0;
    }

    /// <summary>
    /// Replaces the board with an empty one of the given size and makes it current. The size and
    /// symmetry labels go back to black because the inputs now match the live map. Both the New Map
    /// button and file loading use it, and it resets historicUnitCount so the new map's entity ids
    /// restart at 0.
    /// </summary>
    public void CreateNewMap(int width, int height, Symmetry _symmetry)
    {
        currentMapWidth = width;
        currentMapHeight = height;
        symmetry = _symmetry;
        boardUpdater.ResetMapEditorBoard(new Location(currentMapWidth, currentMapHeight));
        unitSelectorGroup.SetActive(true);
        saveMapGroup.SetActive(true);
        widthText.color = Color.black;
        heightText.color = Color.black;
        symmetryText.color = Color.black;
        EntityInfo.historicUnitCount = 0;
        AfterMapStateChanged();
    }

    /// <summary>
    /// Does nothing unless both size fields hold integers; the width and height change handlers
    /// rewrite those fields as clamped integers.
    /// </summary>
    public void NewMapButtonClicked()
    {
        int newMapWidth, newMapHeight;

        if (int.TryParse(widthInputField.text, out newMapWidth) && int.TryParse(heightInputField.text, out newMapHeight))
        {
            CreateNewMap(newMapWidth, newMapHeight, (Symmetry)symmetryDropdown.value);
            // Offsets are rolled only for a new blank map. Loading from file puts the file's offsets
            // in these fields.
            RandomizeOffsets();
        }
    }

    /// <summary>
    /// Clears the highlight of the currently selected item before recording and highlighting the
    /// new one, so only one selector button is tinted at a time.
    /// </summary>
    private void SelectItem(SelectedItem newSelectedItem)
    {
        selectedItemBackgrounds[selectedItem].color = Color.clear;
        selectedItem = newSelectedItem;
        selectedItemBackgrounds[selectedItem].color = selectedEntityButtonColor;
    }

    public void SelectPlains() => SelectItem(SelectedItem.Plains);
    public void SelectMountain() => SelectItem(SelectedItem.Mountain);
    public void SelectWater() => SelectItem(SelectedItem.Water);
    public void SelectWoodSource() => SelectItem(SelectedItem.WoodSource);
    public void SelectIronSource() => SelectItem(SelectedItem.IronSource);
    public void SelectCrystalSource() => SelectItem(SelectedItem.CrystalSource);

    public void SelectTown() => SelectItem(SelectedItem.Town);
    public void SelectScout() => SelectItem(SelectedItem.Scout);
    public void SelectSoldier() => SelectItem(SelectedItem.Soldier);
    public void SelectArcher() => SelectItem(SelectedItem.Archer);
    public void SelectKnight() => SelectItem(SelectedItem.Knight);
    public void SelectMage() => SelectItem(SelectedItem.Mage);
    public void SelectTower() => SelectItem(SelectedItem.Tower);
    public void SelectTeamABase() => SelectItem(SelectedItem.TeamABase);
    public void SelectTeamBBase() => SelectItem(SelectedItem.TeamBBase);

    /// <summary>
    /// Asks for a destination with a native save dialog (default name myMap, .txt filter) and
    /// writes BoardUpdater's map lines joined with \n. Nothing is written if the dialog returns an
    /// empty path or if either offset field is not an integer.
    /// </summary>
    public void SaveMapToFile()
    {
        if (!canSaveCurrentState)
        {
            return;
        }

        var extensions = new[] { new ExtensionFilter("Text ", "txt") };
        string saveFilePath = StandaloneFileBrowser.SaveFilePanel("Save File", "", "myMap", extensions);
        int mapOffsetX, mapOffsetY;

        if (saveFilePath != "" && int.TryParse(xOffsetInputField.text, out mapOffsetX) && int.TryParse(yOffsetInputField.text, out mapOffsetY))
        {
            // The offsets from the fields and the current symmetry go into the saved text;
            // OpenMapFromFile reads the offsets back into the same fields.
            string[] mapEditorString = boardUpdater.GetMapEditorString(new Location(mapOffsetX, mapOffsetY), symmetry);
            File.WriteAllText(saveFilePath, string.Join("\n", mapEditorString));
        }
    }

    /// <summary>
    /// Reads one terrain block: a count line, then that many lines whose first two tokens are x and
    /// y. Each tile is painted through SetTerrainAtTile, so its mirror is painted too and entities
    /// on either tile are removed. On return, lineIndex points past the block.
    /// </summary>
    private void ReadTerrainFromFile(string[] mapInfo, ref int lineIndex, TerrainType terrainType)
    {
        int numLines = ReadingUtils.ReadNextLineAsInt(mapInfo, ref lineIndex);

        for (int i = 0; i < numLines; i++)
        {
            List<string> tileText = ReadingUtils.ReadNextLineAsStringList(mapInfo, ref lineIndex);
            int tileX = int.Parse(tileText[0]);
            int tileY = int.Parse(tileText[1]);
            SetTerrainAtTile(new Location(tileX, tileY), terrainType);
        }
    }

    /// <summary>
    /// Rebuilds the editor board from a map text file. The lines are read in this order: width and
    /// height, the x and y offsets, the symmetry line, five terrain blocks (mountain, water, wood,
    /// iron, crystal), a count of towns followed by "x y loyalty" lines, a count of neutral units
    /// followed by "x y type" lines, then the team A and team B base positions. A cancelled dialog
    /// or empty path returns early. A missing or non-integer token makes int.Parse or the list
    /// indexing throw, which leaves the board partly loaded.
    /// </summary>
    public void OpenMapFromFile()
    {
        string[] openFilePaths = StandaloneFileBrowser.OpenFilePanel("Open File", "", "", false);

        if (openFilePaths == null || openFilePaths.Length == 0)
        {
            return;
        }

        string openFilePath = openFilePaths[0];

        if (openFilePath.Equals(""))
        {
            return;
        }

        // Splits on both Unix and Windows line endings, so files saved either way give the same
        // line list.
        string[] mapInfo = File.ReadAllText(openFilePath).Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.None);
        int lineIndex = 0;

        List<string> generalMetadata = ReadingUtils.ReadNextLineAsStringList(mapInfo, ref lineIndex);
        int width = int.Parse(generalMetadata[0]);
        int height = int.Parse(generalMetadata[1]);

        List<string> offsetMetadata = ReadingUtils.ReadNextLineAsStringList(mapInfo, ref lineIndex);
        int mapOffsetX = int.Parse(offsetMetadata[0]);
        int mapOffsetY = int.Parse(offsetMetadata[1]);
        // Offsets go straight into the input fields; CreateNewMap does not touch them, so they
        // survive the reset below and are used again when the map is saved.
        xOffsetInputField.text = mapOffsetX.ToString();
        yOffsetInputField.text = mapOffsetY.ToString();

        string symmetryMetadata = ReadingUtils.ReadNextLine(mapInfo, ref lineIndex);
        // The map must be created with its symmetry before any tile is placed, because every
        // placement below also writes the mirrored tile.
        CreateNewMap(width, height, SymmetryMethods.GetSymmetry(symmetryMetadata));

        ReadTerrainFromFile(mapInfo, ref lineIndex, TerrainType.Mountain);
        ReadTerrainFromFile(mapInfo, ref lineIndex, TerrainType.Water);
        ReadTerrainFromFile(mapInfo, ref lineIndex, TerrainType.WoodSource);
        ReadTerrainFromFile(mapInfo, ref lineIndex, TerrainType.IronSource);
        ReadTerrainFromFile(mapInfo, ref lineIndex, TerrainType.CrystalSource);

        int numTowns = ReadingUtils.ReadNextLineAsInt(mapInfo, ref lineIndex);

        for (int i = 0; i < numTowns; i++)
        {
            List<string> townData = ReadingUtils.ReadNextLineAsStringList(mapInfo, ref lineIndex);
            int townX = int.Parse(townData[0]);
            int townY = int.Parse(townData[1]);
            int townLoyalty = int.Parse(townData[2]);

            // Town loyalty travels as the maxHealth argument, which AddEntityAtTile passes to
            // CreateTown.
            AddEntityAtTile(new Location(townX, townY), EntityType.Town, townLoyalty, Team.Neutral);
        }

        int numUnitsNeutral = ReadingUtils.ReadNextLineAsInt(mapInfo, ref lineIndex);

        for (int i = 0; i < numUnitsNeutral; i++)
        {
            List<string> neutralUnitData = ReadingUtils.ReadNextLineAsStringList(mapInfo, ref lineIndex);
            int unitX = int.Parse(neutralUnitData[0]);
            int unitY = int.Parse(neutralUnitData[1]);
            int unitType = int.Parse(neutralUnitData[2]);

            // The third token is cast directly to EntityType, so the file stores the enum's
            // integer value.
            AddEntityAtTile(new Location(unitX, unitY), (EntityType)unitType, 0, Team.Neutral);
        }

        // Each base goes through AddEntityAtTile, which also places a base for the opposite team
        // at the mirrored tile.
        List<string> teamAPos = ReadingUtils.ReadNextLineAsStringList(mapInfo, ref lineIndex);
        AddEntityAtTile(new Location(int.Parse(teamAPos[0]), int.Parse(teamAPos[1])), EntityType.Base, 0, Team.TeamA);

        List<string> teamBPos = ReadingUtils.ReadNextLineAsStringList(mapInfo, ref lineIndex);
        AddEntityAtTile(new Location(int.Parse(teamBPos[0]), int.Parse(teamBPos[1])), EntityType.Base, 0, Team.TeamB);
    }

    /// <summary>
    /// Normalizes the width field: non-numeric text becomes 20, and the result is clamped to
    /// 20..50, so "abc" gives 20 and "75" gives 50. Once a map exists, the label turns red when the
    /// field no longer matches the current width, showing that the change only applies after New
    /// Map is pressed.
    /// </summary>
    public void OnWidthValueChanged()
    {
        int newMapWidth;
        if (!int.TryParse(widthInputField.text, out newMapWidth))
        {
            newMapWidth = 20;
        }

        newMapWidth = Mathf.Clamp(newMapWidth, 20, 50);

        if (currentMapWidth != -1 && currentMapWidth != newMapWidth)
        {
            widthText.color = new Color(0.8117647f, 0.05882353f, 0f);
        }
        else
        {
            widthText.color = Color.black;
        }

        widthInputField.text = newMapWidth.ToString();
    }

    /// <summary>
    /// Same rules as OnWidthValueChanged, applied to the height field and label.
    /// </summary>
    public void OnHeightValueChanged()
    {
        int newMapHeight;
        if (!int.TryParse(heightInputField.text, out newMapHeight))
        {
            newMapHeight = 20;
        }

        newMapHeight = Mathf.Clamp(newMapHeight, 20, 50);

        if (currentMapHeight != -1 && currentMapHeight != newMapHeight)
        {
            heightText.color = new Color(0.8117647f, 0.05882353f, 0f);
        }
        else
        {
            heightText.color = Color.black;
        }

        heightInputField.text = newMapHeight.ToString();
    }

    /// <summary>
    /// The label turns red only when a map exists (symmetry is no longer its initial NONE) and the
    /// dropdown picks a different symmetry. The dropdown index is cast straight to Symmetry, so the
    /// option order must follow the enum.
    /// </summary>
    public void OnSymmetryValueChanged()
    {
        Symmetry newSymmetry = (Symmetry)symmetryDropdown.value;

        if (symmetry != Symmetry.NONE && symmetry != newSymmetry)
        {
            symmetryText.color = new Color(0.8117647f, 0.05882353f, 0f);
        }
        else
        {
            symmetryText.color = Color.black;
        }
    }

    /// <summary>
    /// Non-numeric loyalty falls back to 50 and is clamped to 1..200; CheckMouseClicked reads this
    /// field when placing a town.
    /// </summary>
    public void OnTownLoyaltyValueChanged()
    {
        int newTownLoyalty;
        if (!int.TryParse(townLoyaltyInputField.text, out newTownLoyalty))
        {
            newTownLoyalty = 50;
        }

        newTownLoyalty = Mathf.Clamp(newTownLoyalty, 1, 200);
        townLoyaltyInputField.text = newTownLoyalty.ToString();
    }

    /// <summary>
    /// Random.Next's upper bound is exclusive, so each offset falls in 0..998. A new System.Random
    /// is built on each call.
    /// </summary>
    public void RandomizeOffsets()
    {
        System.Random random = new System.Random();
        xOffsetInputField.text = random.Next(0, 999).ToString();
        yOffsetInputField.text = random.Next(0, 999).ToString();
    }

    /// <summary>
    /// Returns the tile that mirrors location under the current symmetry: HORIZONTAL flips x,
    /// VERTICAL flips y, and ROTATIONAL flips both (a half-turn about the centre). On a 20x30 map,
    /// (3,5) maps to (16,5), (3,24) and (16,24) respectively. Any other symmetry logs an error and
    /// returns location itself, so callers treat the tile as its own mirror.
    /// </summary>
    public Location GetSymmetricLocation(Location location, Location mapSize)
    {
        if (symmetry == Symmetry.HORIZONTAL)
        {
            return new Location(mapSize.x - 1 - location.x, location.y);
        }

        if (symmetry == Symmetry.VERTICAL)
        {
            return new Location(location.x, mapSize.y - 1 - location.y);
        }

        if (symmetry == Symmetry.ROTATIONAL)
        {
            return new Location(mapSize.x - 1 - location.x, mapSize.y - 1 - location.y);
        }

        Debug.LogError("MapEditorManager.GetSymmetricLocation: shouldn't happen");
        return location;
    }

    /// <summary>
    /// Saving is enabled only while BoardUpdater's team unit count is exactly 1. Otherwise the
    /// label shows a small fixed-size prompt; at exactly 1 it switches to a large best-fit save
    /// message.
    /// </summary>
    private void AfterMapStateChanged()
    {
        if (boardUpdater.GetTeamUnitCount() != 1)
        {
            saveMapText.resizeTextForBestFit = false;
            saveMapText.fontSize = 30;
            saveMapText.text = "Posa 1 base per equip per guardar...";
            canSaveCurrentState = false;
        }
        else
        {
            saveMapText.resizeTextForBestFit = true;
            saveMapText.fontSize = 80;
            saveMapText.text = "Desa el mapa!";
            canSaveCurrentState = true;
        }
    }

    /// <summary>
    /// Clears entities and sets terrain on both the tile and its mirror; when the tile is its own
    /// mirror, the same tile is simply written twice. Removing entities can change the team count,
    /// so the save state is refreshed.
    /// </summary>
    private void SetTerrainAtTile(Location location, TerrainType terrainType) {
        Location symmetricLocation = GetSymmetricLocation(location, boardUpdater.GetMapSize());
        boardUpdater.RemoveEntityInMapEditor(location);
        boardUpdater.RemoveEntityInMapEditor(symmetricLocation);
        boardUpdater.SetTerrainInMapEditor(location, terrainType);
        boardUpdater.SetTerrainInMapEditor(symmetricLocation, terrainType);
        AfterMapStateChanged();
    }

    /// <summary>
    /// Places an entity and a mirror copy that belongs to TeamMethods.Opposite(team). A team-owned
    /// entity on a tile that is its own mirror is rejected, because both teams' copies would share
    /// that tile (e.g. x=10 on a 21-wide map under HORIZONTAL). maxHealth is used only as the
    /// loyalty argument to CreateTown; other entity types ignore it.
    /// </summary>
    private void AddEntityAtTile(Location location, EntityType entityType, int maxHealth, Team team)
    {
        Location symmetricLocation = GetSymmetricLocation(location, boardUpdater.GetMapSize());

        if (team != Team.Neutral && location.Equals(symmetricLocation))
        {
            return;
        }

        // Both tiles are checked separately because the mirror may hold different terrain;
        // impassable ground under either copy becomes Plains.
        if (!TerrainTypeMethods.IsPassable(boardUpdater.GetTerrain(location)))
        {
            boardUpdater.SetTerrainInMapEditor(location, TerrainType.Plains);
        }

        if (!TerrainTypeMethods.IsPassable(boardUpdater.GetTerrain(symmetricLocation)))
        {
            boardUpdater.SetTerrainInMapEditor(symmetricLocation, TerrainType.Plains);
        }

        Team symmetricTeam = TeamMethods.Opposite(team);

        // Ids come from historicUnitCount, which each EntityInfo constructor moves on, so the mirror
        // copy's id is one more.
        EntityInfo entityInfo = entityType == EntityType.Town
            ? EntityInfo.CreateTown(location, maxHealth)
            : new EntityInfo(EntityInfo.historicUnitCount, entityType, team, location, 0, EntityStatus.ALIVE);
        boardUpdater.AddEntityInMapEditor(entityInfo);

        EntityInfo symmetricEntityInfo = entityType == EntityType.Town
            ? EntityInfo.CreateTown(symmetricLocation, maxHealth)
            : new EntityInfo(EntityInfo.historicUnitCount, entityType, symmetricTeam, symmetricLocation, 0, EntityStatus.ALIVE);
        boardUpdater.AddEntityInMapEditor(symmetricEntityInfo);

        AfterMapStateChanged();
    }

    /// <summary>
    /// Removes entities at the tile and its mirror, skipping the second call when they are the same
    /// tile. Unlike the other edit helpers, it does not refresh the save state; its callers call
    /// SetTerrainAtTile in the same step, and the state is refreshed again when the drag ends.
    /// </summary>
    private void RemoveEntityAtTile(Location location) {
        Location symmetricLocation = GetSymmetricLocation(location, boardUpdater.GetMapSize());
        boardUpdater.RemoveEntityInMapEditor(location);
        if (!location.Equals(symmetricLocation))
        {
            boardUpdater.RemoveEntityInMapEditor(symmetricLocation);
        }
    }

    /// <summary>
    /// Updates the board as the drag rectangle changes from rectStart..rectOldEnd to
    /// rectStart..rectNewEnd, visiting only tiles in the union of the two rectangles (bounds
    /// inclusive). Tiles newly covered are painted with the selected terrain on a left drag, or
    /// reset to Plains and cleared on a right drag. Tiles no longer covered get their terrain and
    /// entity back from cachedBoardState. Example: start (2,2), old end (5,5) and new end (4,6)
    /// restore column x=5 for y 2..5 and paint row y=6 for x 2..4.
    /// </summary>
    private void UpdateTerrainRectangle(Location rectStart, Location rectOldEnd, Location rectNewEnd)
    {
        Debug.Log("Updating rectangle from " + rectOldEnd + " to " + rectNewEnd);

        Rectangle oldRectangle = new Rectangle(rectStart, rectOldEnd);
        Rectangle newRectangle = new Rectangle(rectStart, rectNewEnd);

        Rectangle bigRectangle = Rectangle.Union(oldRectangle, newRectangle);

        for (int x = bigRectangle.minLoc.x; x <= bigRectangle.maxLoc.x; x++)
        {
            for (int y = bigRectangle.minLoc.y; y <= bigRectangle.maxLoc.y; y++)
            {
                Location location = new Location(x, y);
                Location symmetricLocation = GetSymmetricLocation(location, boardUpdater.GetMapSize());

                if (newRectangle.Contains(location) && !oldRectangle.Contains(location))
                {
                    if (mouseButtonClicked == 0)
                    {
                        SetTerrainAtTile(location, SelectedItemMethods.GetTerrain(selectedItem));
                    }
                    else if (mouseButtonClicked == 1)
                    {
                        SetTerrainAtTile(location, TerrainType.Plains);
                        RemoveEntityAtTile(location);
                    }
                }
                else if (oldRectangle.Contains(location) && !newRectangle.Contains(location) && !newRectangle.Contains(symmetricLocation))
                {
                    // A tile is restored only when its mirror is also outside the new rectangle,
                    // since restoring rewrites the mirror too and would undo paint that is still
                    // inside the drag.
                    TerrainType terrainTypeInCache = cachedBoardState.terrainMap[location.x][location.y];
                    SetTerrainAtTile(location, terrainTypeInCache);

                    if (cachedBoardState.entityMap.ContainsKey(location))
                    {
                        Debug.Log("Recovering old unit at " + location);

                        EntityInfo entityInfoInCache = cachedBoardState.entityMap[location];
                        // The cached entity is re-added with its own type, health and team, which
                        // goes through the same mirroring as a fresh placement.
                        AddEntityAtTile(location, entityInfoInCache.GetEntityType(), entityInfoInCache.GetMaxHealth(), entityInfoInCache.GetTeam());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles at most one button event per frame, checked in the order left down, left up, right
    /// down, right up. A left press places the selected item at the hovered tile and, for
    /// multi-placeable terrain, also starts a drag; a right press always starts an erase drag.
    /// Releasing either button ends any active drag and refreshes the save state.
    /// </summary>
    public void CheckMouseClicked()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The button is recorded before the off-board check, so a press outside the board
            // still sets it but starts no drag.
            mouseButtonClicked = 0;
            Location mouseLocation = boardUpdater.GetMouseTile();

            if (mouseLocation == null)
            {
                return;
            }

            if (SelectedItemMethods.IsMultiplaceableTerrain(selectedItem))
            {
                Debug.Log("Started selection at " + mouseLocation);
                selectionStartingTile = new Location(mouseLocation);
                previousHoveredTile = new Location(mouseLocation);
                // The snapshot is taken before the first tile is painted, so tiles the drag later
                // leaves return to their state before the press.
                cachedBoardState = boardUpdater.GetBoardState();
            }

            if (SelectedItemMethods.IsTerrain(selectedItem))
            {
                SetTerrainAtTile(mouseLocation, SelectedItemMethods.GetTerrain(selectedItem));
            }
            else if (selectedItem == SelectedItem.TeamABase)
            {
                AddEntityAtTile(mouseLocation, EntityType.Base, 0, Team.TeamA);
            }
            else if (selectedItem == SelectedItem.TeamBBase)
            {
                AddEntityAtTile(mouseLocation, EntityType.Base, 0, Team.TeamB);
            }
            else if (selectedItem == SelectedItem.Town)
            {
                // A town is placed only if the loyalty field holds an integer; otherwise the click
                // does nothing.
                int newTownLoyalty;
                if (int.TryParse(townLoyaltyInputField.text, out newTownLoyalty))
                {
                    AddEntityAtTile(mouseLocation, EntityType.Town, newTownLoyalty, Team.Neutral);
                }
            }
            else
            {
                // Any other item is placed as a neutral entity of the type
                // SelectedItemMethods.GetEntity returns for it.
                AddEntityAtTile(mouseLocation, SelectedItemMethods.GetEntity(selectedItem), 0, Team.Neutral);
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            mouseButtonClicked = -1;

            if (selectionStartingTile != null)
            {
                Debug.Log("Ended selection");
                // The drag fields are cleared together so CheckMouseMoved stops, and the save
                // state is refreshed once the drag is over.
                selectionStartingTile = null;
                previousHoveredTile = null;
                cachedBoardState = null;
                AfterMapStateChanged();
            }
        }
        // otherwise, if we press the other mouse button
        else if (Input.GetMouseButtonDown(1))
        {
            mouseButtonClicked = 1;
            Location mouseLocation = boardUpdater.GetMouseTile();

            if (mouseLocation == null)
            {
                return;
            }

            Debug.Log("Started selection at " + mouseLocation);
            selectionStartingTile = new Location(mouseLocation);
            previousHoveredTile = new Location(mouseLocation);
            // As with a left drag, the snapshot is taken before the pressed tile is erased.
            cachedBoardState = boardUpdater.GetBoardState();

            // A right press erases whatever item is selected: entities are removed and terrain is
            // set to Plains on the tile and its mirror.
            RemoveEntityAtTile(mouseLocation);
            SetTerrainAtTile(mouseLocation, TerrainType.Plains);
        }
        else if (Input.GetMouseButtonUp(1))
        {
            mouseButtonClicked = -1;

            if (selectionStartingTile != null)
            {
                Debug.Log("Ended selection");
                selectionStartingTile = null;
                previousHoveredTile = null;
                cachedBoardState = null;
                AfterMapStateChanged();
            }
        }
    }

    /// <summary>
    /// Advances the active drag only when the hovered tile changes, passing the last tile reached
    /// as the old corner. Positions off the board are ignored, so the rectangle keeps its last
    /// on-board corner.
    /// </summary>
    public void CheckMouseMoved()
    {
        if (selectionStartingTile == null)
        {
            return;
        }

        Location mouseLocation = boardUpdater.GetMouseTile();

        if (mouseLocation == null)
        {
            return;
        }

        if (!mouseLocation.Equals(previousHoveredTile))
        {
            UpdateTerrainRectangle(selectionStartingTile, previousHoveredTile, mouseLocation);
            previousHoveredTile = new Location(mouseLocation);
        }
    }

    /// <summary>
    /// Clicks are processed before movement, so a drag started this frame has its state set before
    /// CheckMouseMoved looks at it.
    /// </summary>
    void Update()
    {
        CheckMouseClicked();
        CheckMouseMoved();
    }

    public void GoToMainMenu()
    {
        SceneLoader.LoadMainMenu();
    }

}
