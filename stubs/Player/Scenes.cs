// Part of the Unity player's stand-in: there are no scene files, so each scene is built here in
// code, with exactly the objects that its scripts look up by name, the component that each reads,
// and the prefabs that the scripts' serialized fields hold. Nothing decorative.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
    public static void Build(string scene)
    {
        if (scene == Utils.MAIN_MENU_SCENE) Make("EventSystem", null, typeof(ReplayEventManager));
        if (scene == Utils.REPLAY_SCENE) BuildReplay();
        if (scene == Utils.MAP_EDITOR_SCENE) BuildMapEditor();
    }

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        var o = new GameObject(name);
        if (parent != null) o.transform.SetParent(parent.transform);
        foreach (Type component in components) o.AddComponent(component);
        return o;
    }

    static RectTransform Anchor(GameObject o, Vector2 anchor, Vector2 pivot)
    {
        var rect = (RectTransform)o.transform;
        rect.anchorMin = anchor;
        rect.anchorMax = anchor;
        rect.pivot = pivot;
        return rect;
    }

    static void Stretch(GameObject o)
    {
        var rect = (RectTransform)o.transform;
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.sizeDelta = Vector2.zero;
    }

    /// <summary>
    /// The board, stretched over a 620x520 container at (20, 80) from the screen's bottom-left, and
    /// its prefabs, which wait under an inactive holder. Returns the progress bar prefab.
    /// </summary>
    static GameObject BuildBoard()
    {
        RectTransform container = Anchor(Make("BoardContainer", null), Vector2.zero, Vector2.zero);
        container.anchoredPosition = new Vector2(20, 80);
        container.sizeDelta = new Vector2(620, 520);
        GameObject boardObject = Make("Board", container.gameObject, typeof(Board));
        Stretch(boardObject);

        GameObject prefabs = Make("Prefabs", null);
        // Unity keeps prefabs as assets outside the scene. Here they are scene objects under an
        // inactive holder, so GameObject.Find and the frame loop skip them, and they are built
        // again with every scene load.
        prefabs.SetActive(false);
        GameObject progressBar = Make("ProgressBar", prefabs, typeof(ProgressBar), typeof(Image));
        GameObject cellSprite = Make("CellSprite", prefabs, typeof(Image));
        Stretch(cellSprite);
        GameObject cell = Make("Cell", prefabs, typeof(Cell), typeof(Image));
        cell.GetComponent<Cell>().spriteImage = cellSprite;
        GameObject row = Make("Row", prefabs, typeof(BoardRow));
        row.GetComponent<BoardRow>().cell = cell;
        GameObject grid = Make("Grid", prefabs, typeof(BoardGrid), typeof(VerticalLayoutGroup));
        Stretch(grid);
        grid.GetComponent<BoardGrid>().boardRow = row;
        GameObject healthBar = Make("HealthBar", prefabs, typeof(HealthBar), typeof(Image));
        healthBar.GetComponent<HealthBar>().progressBar = progressBar;
        GameObject entity = Make("Entity", prefabs, typeof(Entity), typeof(Image));
        Anchor(entity, Vector2.zero, Vector2.zero);
        entity.GetComponent<Entity>().healthBarObject = healthBar;
        GameObject attack = Make("Attack", prefabs, typeof(Attack));
        Anchor(attack, Vector2.zero, new Vector2(0.5f, 0.5f));
        attack.GetComponent<Attack>().ProgressBarObject = progressBar;
        attack.GetComponent<Attack>().LineObject = Make("AttackLine", prefabs, typeof(AttackAoELine), typeof(Image));
        GameObject dot = Make("Dot", prefabs, typeof(Dot), typeof(Image));
        Anchor(dot, Vector2.zero, new Vector2(0.5f, 0.5f));
        GameObject line = Make("Line", prefabs, typeof(Line), typeof(Image));
        Anchor(line, Vector2.zero, new Vector2(0.5f, 0.5f));

        Board board = boardObject.GetComponent<Board>();
        board.gridObject = grid;
        board.entity = entity;
        board.attack = attack;
        board.dot = dot;
        board.line = line;
        return progressBar;
    }

    static void BuildReplay()
    {
        GameObject progressBar = BuildBoard();
        Make("ReplayManager", null, typeof(ReplayManager));
        Make("EventSystem", null, typeof(ReplayEventManager));
        foreach (string market in new[] { "WoodToIronText", "WoodToCrystalText", "IronToCrystalText" }) Make(market, null, typeof(Text));
        foreach (Team team in new[] { Team.TeamA, Team.TeamB })
        {
            GameObject label = Make(team + "NameLabel", null, typeof(Text));
            Make(team + "WinnerImage", label, typeof(Image));
            foreach (string text in new[] { "VPsText", "WoodText", "IronText", "CrystalText", "WorkersText", "ScoutsText", "SoldiersText", "ArchersText",
                                            "KnightsText", "MagesText", "CatapultsText", "BaseCountText", "TowerCountText", "BarrackCountText", "TownsText", "TotalValueText" })
            {
                Make(team + text, label, typeof(Text));
            }
        }

        // The unit panel and the console are hidden as soon as they are found, the tile panel next;
        // the group that holds them stays until a replay is loaded.
        GameObject group = Make("TileDetailsGroup", null);
        Make("TileDetailsGroupPanel", group, typeof(Image));
        GameObject unit = Make("UnitDetails", group);
        Make("UnitDetailsSpriteImage", unit, typeof(Image));
        Make("UnitDetailsHealthText", unit, typeof(Text));
        foreach (string panel in new[] { "ID", "AD", "CarriedWood", "CarriedIron", "CarriedCrystal", "Bytecode", "AttackCD", "MoveCD", "BuildTurns" })
        {
            GameObject panelObject = Make("UnitDetails" + panel, unit);
            Make("UnitDetails" + panel + "Text", panelObject, typeof(Text));
            if (panel == "Bytecode") Make("UnitDetailsBytecodePanel", panelObject, typeof(Image));
        }
        Make("ConsoleText", Make("Console", group), typeof(TextMeshProUGUI));
        GameObject tile = Make("TileDetails", group);
        Make("TileDetailsSpriteImage", tile, typeof(Image));
        Make("TileDetailsLocationText", tile, typeof(Text));

        Make("RoundText", null, typeof(Text));
        GameObject roundPanel = Make("RoundPanel", null, typeof(RoundPanel));
        RectTransform roundRect = Anchor(roundPanel, Vector2.zero, new Vector2(0.5f, 0.5f));
        roundRect.anchoredPosition = new Vector2(320, 40);
        roundRect.sizeDelta = new Vector2(600, 40);
        roundPanel.GetComponent<RoundPanel>().progressBar = progressBar;
        Make("DialogText", Make("GameDialog", null), typeof(Text));
        Make("ToggleVisiblesImage", Make("ToggleVisiblesButton", null, typeof(Image)), typeof(Image));
        Make("GameNumberText", null, typeof(Text));
    }

    static void BuildMapEditor()
    {
        BuildBoard();
        Make("MapEditorManager", null, typeof(MapEditorManager));
        foreach (string label in new[] { "WidthText", "HeightText", "SymmetryText" }) Make(label, null, typeof(Text));
        foreach (string size in new[] { "WidthInputField", "HeightInputField" }) Make(size, null, typeof(InputField)).GetComponent<InputField>().text = "20";
        Dropdown symmetry = Make("SymmetryDropdown", null, typeof(Dropdown)).GetComponent<Dropdown>();
        foreach (Symmetry option in Enum.GetValues(typeof(Symmetry)))
        {
            if (option != Symmetry.NONE) symmetry.options.Add(new Dropdown.OptionData(option.ToString()));
        }

        // Hidden until there is a map: the item buttons with the town's loyalty, and the save group.
        GameObject selector = Make("UnitSelectorGroup", null);
        foreach (SelectedItem item in Enum.GetValues(typeof(SelectedItem))) Make(item + "SelectorButton", selector, typeof(Image)).GetComponent<Image>().color = Color.clear;
        Make("TownLoyaltyInputField", selector, typeof(InputField)).GetComponent<InputField>().text = "50";
        GameObject save = Make("SaveMapGroup", null);
        Make("xOffsetInputField", save, typeof(InputField));
        Make("yOffsetInputField", save, typeof(InputField));
        Make("SaveMapText", save, typeof(Text));
    }
}
