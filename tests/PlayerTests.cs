/*
 * Runs the player on scripted commands and checks what it prints: Play feeds the commands as input
 * lines to Player.Run and returns the output split into lines. PlayReplay and PlayEditor put a
 * fixed opening in front, loading the shared replay or a new 20x20 editor map, and each test adds
 * mouse, click, key, frames, set, call and show commands. Shown, Texts and Terrain pick out one
 * object's printed lines, its quoted text or a cell's sprite. ReplayTile and EditorTile turn a
 * cell into the mouse command for its centre. The line after a call that opens a file panel is
 * read as the panel's answer, which is how paths are passed in.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Each job of the scripts, driven through the player as a user types it: the replay board is
/// 6x5 cells of 100 pixels, the editor's 20x20 map has cells of 25 pixels.
/// </summary>
public class PlayerTests
{
    /// <summary>
    /// The replay file shared with ReplayDataTests; the assertions below rely on its 6x5 board, its
    /// teams Blaus and Vermells and its rounds 0 to 4.
    /// </summary>
    static readonly string Replay = ReplayDataTests.ReplayPath;

    /// <summary>
    /// Output is split on '\n' with any trailing '\r' dropped, so output that ends in a newline
    /// leaves an empty last entry, which is why tests read lines[lines.Count - 2] for the last
    /// printed line.
    /// </summary>
    static List<string> Play(params string[] commands)
    {
        var output = new StringWriter();
        Player.Run(new StringReader(string.Join("\n", commands)), output);
        return output.ToString().Split('\n').Select(line => line.TrimEnd('\r')).ToList();
    }

    /// <summary>
    /// The path line answers the file panel opened by ChooseReplayFile, and two frames pass before
    /// the test's own commands.
    /// </summary>
    static List<string> PlayReplay(params string[] commands) =>
        Play(new[] { "call ReplayEventManager.ChooseReplayFile", Replay, "frames 2" }.Concat(commands).ToArray());

    /// <summary>
    /// Option 1 of the symmetry dropdown is HORIZONTAL, as the saved map shows, and mirrors column
    /// x to 19 - x: painting [2,3] also paints [17,3].
    /// </summary>
    static List<string> PlayEditor(params string[] commands) =>
        Play(new[] { "call ReplayEventManager.OpenMapEditor", "frames 1", "set SymmetryDropdown 1", "call MapEditorManager.NewMapButtonClicked" }.Concat(commands).ToArray());

    /// <summary>Every line that shows the named object, in order, without its indent.</summary>
    static List<string> Shown(List<string> lines, string name) => lines.Select(line => line.Trim()).Where(line => line.StartsWith(name + " ")).ToList();

    /// <summary>
    /// Takes the text between the first two double quotes, so each line shown for the name must
    /// hold one or the indexing throws.
    /// </summary>
    static List<string> Texts(List<string> lines, string name) => Shown(lines, name).Select(line => line.Split('"')[1]).ToList();

    /// <summary>
    /// Cells start 10 pixels inside the board at 20,80, so the centre is 30 + 100 * x + 50 and 90 +
    /// 100 * y + 50; ReplayTile(1,1) gives mouse 180 240.
    /// </summary>
    static string ReplayTile(int x, int y) => $"mouse {80 + 100 * x} {140 + 100 * y}";

    /// <summary>
    /// Editor cells start at 80,90, so the centre is 80 + 25 * x + 12.5 and 90 + 25 * y + 12.5;
    /// invariant formatting keeps the decimal point a dot in any culture, and EditorTile(2,3) gives
    /// mouse 142.5 177.5.
    /// </summary>
    static string EditorTile(int x, int y) => System.FormattableString.Invariant($"mouse {92.5 + 25 * x} {102.5 + 25 * y}");

    /// <summary>The terrain of cell [x,y] on the last board shown, which lists its rows from the top and each row's cells from the left.</summary>
    static string Terrain(List<string> lines, int x, int y, int width = 20, int height = 20)
    {
        // Only the last width * height sprites count, so boards printed earlier in the same output
        // are skipped.
        List<string> sprites = Shown(lines, "CellSprite(Clone)");
        // Row y sits height - 1 - y rows from the top: after two shows of a 20x20 board, [2,3] is
        // sprite 800 - 400 + 16 * 20 + 2 = 722. Field 1 is the image, such as
        // image=Textures/Terrain/Mountain.
        return sprites[sprites.Count - width * height + (height - 1 - y) * width + x].Split(' ')[1];
    }

    [Fact]
    public void MainMenuOpensTheGuideTheReplaysAndTheEditorAndQuits()
    {
        // An empty answer cancels the panel, whose prompt prints as Open File:, so the next show
        // prints only the menu's EventSystem.
        List<string> lines = Play("call ReplayEventManager.OpenClientGuideURL", "call ReplayEventManager.ChooseReplayFile", "", "frames 1",
                                  "show", "call ReplayEventManager.Quit", "show");
        // After Quit the last show adds no line; the final empty entry comes from the closing
        // newline.
        Assert.Equal(new[] { "URL: https://imgur.com/a/n1htpgU", "Open File:", "EventSystem at=590,310 size=100x100", "Quit", "" }, lines);
        // One frame after a replay is chosen ReplayManager is on screen, and one frame after
        // opening the editor MapEditorManager is.
        Assert.Single(Shown(Play("call ReplayEventManager.ChooseReplayFile", Replay, "frames 1", "show"), "ReplayManager"));
        Assert.Single(Shown(Play("call ReplayEventManager.OpenMapEditor", "frames 1", "show"), "MapEditorManager"));
    }

    [Fact]
    public void OpeningReplaysShowsTheBoardTheTeamsAndTheFirstRound()
    {
        // The multiselect panel splits the two paths on ';', so two games load and the counter
        // reads Joc 1/2.
        List<string> lines = Play("call ReplayEventManager.ChooseReplayFile", Replay + ";" + Replay, "frames 2", "show");
        Assert.Equal("Board at=20,80 size=620x520", Shown(lines, "Board")[0]);
        // One sprite for each of the 6 x 5 cells.
        Assert.Equal(30, Shown(lines, "CellSprite(Clone)").Count);
        Assert.Equal("Textures/Terrain/Mountain", Terrain(lines, 3, 2, 6, 5).Split('=')[1]);
        Assert.Contains("Entity(Clone) image=Textures/Sprites/Base_A color=#FFFFFFFF at=50,97.5 size=60x60", Shown(lines, "Entity(Clone)"));
        Assert.Equal(new[] { "Blaus", "Vermells", "Joc 1/2", "Ronda 0" }, Texts(lines, "TeamANameLabel").Concat(Texts(lines, "TeamBNameLabel"))
            .Concat(Texts(lines, "GameNumberText")).Concat(Texts(lines, "RoundText")));
    }

    [Fact]
    public void SpacePlaysAndPausesAndTheWinnerShowsAtTheEnd()
    {
        List<string> lines = PlayReplay("key Space", "frames 4", "key Space", "show RoundText", "frames 20", "show RoundText",
                                        "key Space", "frames 60", "show RoundText", "show TeamANameLabel", "show TeamBNameLabel");
        // Paused, the round stays at 1 through 20 frames; the later 60 frames reach round 4, the
        // last, where only team A's winner image is shown.
        Assert.Equal(new[] { "Ronda 1", "Ronda 1", "Ronda 4" }, Texts(lines, "RoundText"));
        Assert.Single(Shown(lines, "TeamAWinnerImage"));
        Assert.Empty(Shown(lines, "TeamBWinnerImage"));
    }

    [Fact]
    public void ArrowsStepOneRoundForwardAndBack()
    {
        List<string> lines = PlayReplay("key RightArrow", "frames 20", "show RoundPanel", "key RightArrow", "frames 3", "key LeftArrow", "show RoundText",
                                        "key LeftArrow", "show RoundText");
        // After one step the progress bar starts at x=20 and is 120 pixels wide.
        Assert.Equal("ProgressBar(Clone) image=none color=#202020FF at=20,20 size=120x40", Shown(lines, "ProgressBar(Clone)")[0]);
        // The second RightArrow gets only three frames before LeftArrow, which leaves round 1; the
        // next LeftArrow gives round 0.
        Assert.Equal(new[] { "Ronda 1", "Ronda 0" }, Texts(lines, "RoundText"));
    }

    [Fact]
    public void UpAndDownArrowsChangeThePlayingSpeed()
    {
        // At the start a round takes 12.5 frames; three speed-ups make it 3.7, four slow-downs 18.75.
        List<string> lines = PlayReplay("key UpArrow", "key UpArrow", "key UpArrow", "key Space", "frames 3", "key Space", "show RoundText",
                                        "key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key Space", "frames 3", "show RoundText");
        // The sped-up three frames bring round 2, and the three slowed frames leave it there.
        Assert.Equal(new[] { "Ronda 2", "Ronda 2" }, Texts(lines, "RoundText"));
    }

    [Fact]
    public void JumpsToTheEndTheStartAndAClickedRound()
    {
        // Clicks on the round bar: x=320, 300 pixels along it, gives round 2, and x=620 gives
        // round 4.
        List<string> lines = PlayReplay("call ReplayEventManager.GoToEnd", "show RoundText", "call ReplayEventManager.GoToStart", "show RoundText",
                                        "mouse 320 40", "call ReplayEventManager.RoundPanelClicked", "show RoundText", "show Board",
                                        "mouse 620 40", "call ReplayEventManager.RoundPanelClicked", "show RoundText", "key A", "show TileDetailsLocationText");
        // The bar's right edge is the last round, and the replay goes on working.
        Assert.Equal(new[] { "Ronda 4", "Ronda 0", "Ronda 2", "Ronda 4" }, Texts(lines, "RoundText"));
        // The text adds the map offset (100,200) to the cell, so [2,2] shows as [102,202]; A with
        // nothing selected gives [2,2], as in the WASD test.
        Assert.Equal(new[] { "Casella [2,2] (amb offset: [102,202])" }, Texts(lines, "TileDetailsLocationText"));
        // Round 2 draws round 3's attacks: the soldier's beam, and the catapult's impact as a star of four lines.
        int attack = lines.FindIndex(line => line.Trim().StartsWith("Attack(Clone)"));
        // The seven printed lines from the first Attack(Clone) are compared by object name, the
        // first word of each trimmed line.
        Assert.Equal(new[] { "Attack(Clone)", "ProgressBar(Clone)", "Attack(Clone)", "AttackLine(Clone)", "AttackLine(Clone)", "AttackLine(Clone)", "AttackLine(Clone)" },
                     lines.Skip(attack).Take(7).Select(line => line.Trim().Split(' ')[0]));
    }

    [Fact]
    public void AClickSelectsATileAndItsUnitWhichTheSelectionFollows()
    {
        // The first click is near the upper-right corner of [0,0], inside the board's border.
        List<string> lines = PlayReplay("mouse 125 185", "click 0", "show Board", "show TileDetailsGroup", "click 0", "show TileDetailsGroup",
                                        "key RightArrow", "frames 20", ReplayTile(1, 1), "click 0", "key RightArrow", "frames 20", "show TileDetailsGroup");
        // Base A at [0,0] sees 20 cells (squared range 18) and reaches 9 (squared range 8).
        Assert.Equal(20, Shown(lines, "Vision Range Panel").Count);
        // By rows from y=0, the cells with x² + y² ≤ 18 number 5, 5, 4, 4 and 2, and those with ≤
        // 8 number 3, 3 and 3.
        Assert.Equal(9, Shown(lines, "Attack Range Panel").Count);
        // Base A's health first, then the worker's.
        Assert.Equal(new[] { "200/200", "10/10" }, Texts(lines, "UnitDetailsHealthText"));
        Assert.Equal("R1: hola mon \\n", Texts(lines, "ConsoleText")[0]);
        // The second click on [0,0] keeps that tile; the unit picked at [1,1] in round 1 is shown
        // at [1,2] one round later, and the selection has moved with it.
        Assert.Equal(new[] { "Casella [0,0] (amb offset: [100,200])", "Casella [0,0] (amb offset: [100,200])", "Casella [1,2] (amb offset: [101,202])" },
                     Texts(lines, "TileDetailsLocationText"));
        // Only two of the three shows print UnitDetails.
        Assert.Equal(2, Shown(lines, "UnitDetails").Count);
        // The last unit shown is team A's worker; only the name and image fields are compared.
        Assert.Equal("UnitDetailsSpriteImage image=Textures/Sprites/Worker_A", string.Join(" ", Shown(lines, "UnitDetailsSpriteImage").Last().Split(' ').Take(2)));
    }

    [Fact]
    public void WASDMovesTheSelectionAroundTheEdgesAndEscapeClearsIt()
    {
        List<string> lines = PlayReplay("key A", "show TileDetailsLocationText", "key W", "key W", "key W", "show TileDetailsLocationText",
                                        "key D 30", "show TileDetailsLocationText", "key Escape", "show TileDetailsGroup");
        Assert.Equal(new[] { "Casella [2,2] (amb offset: [102,202])", "Casella [2,0] (amb offset: [102,200])", "Casella [0,0] (amb offset: [100,200])" },
                     Texts(lines, "TileDetailsLocationText"));
        // Escape clears the selection, so the last show reports the group as not on screen.
        Assert.Equal("Not on screen: TileDetailsGroup", lines[lines.Count - 2]);
    }

    [Fact]
    public void VTogglesTheDebugDotsAndLinesOfTheSelectedUnitOnly()
    {
        List<string> lines = PlayReplay("key V", "show Board", "show ToggleVisiblesButton", "key V", "show Board",
                                        "key RightArrow", "frames 20", "key V", ReplayTile(1, 1), "click 0", "show Board",
                                        "key RightArrow", "frames 20", "show Board");
        Assert.Equal(new[] { "ToggleVisiblesButton image=none color=#FFFFFFFF at=590,310 size=100x100",
                             "ToggleVisiblesImage image=Textures/MenuBar/debug_on color=#FFFFFFFF at=590,310 size=100x100" },
                     Shown(lines, "ToggleVisiblesButton").Concat(Shown(lines, "ToggleVisiblesImage")));
        // Round 0 draws base A's red dot at [1,1] and its line; after the worker is selected in
        // round 1, only the worker's dot at [1,3] stays, not the scout's line, and one round on only
        // its dot at [1,4], not base A's line.
        Assert.Equal(new[] { "Dot(Clone) image=none color=#FF0000FF at=150,210 size=60x60", "Dot(Clone) image=none color=#FF000080 at=150,410 size=60x60",
                             "Dot(Clone) image=none color=#FFFF00FF at=150,510 size=60x60" },
                     Shown(lines, "Dot(Clone)"));
        // Of all the shows, only one Line(Clone) is drawn: base A's in round 0.
        Assert.Single(Shown(lines, "Line(Clone)"));
    }

    [Fact]
    public void TeamPanelsAndMarketRatesFollowTheRound()
    {
        List<string> lines = PlayReplay("show WoodToIronText", "show TeamANameLabel", "key RightArrow", "frames 20", "show WoodToIronText", "show TeamANameLabel");
        // Each pair is round 0, then round 1: the rate goes from 3.00 to 3.50 while team A's wood
        // drops from 100 to 90 and its workers and VPs go from 0 to 1.
        Assert.Equal(new[] { "3.00:1", "3.50:1" }, Texts(lines, "WoodToIronText"));
        Assert.Equal(new[] { "100", "90" }, Texts(lines, "TeamAWoodText"));
        Assert.Equal(new[] { "0", "1" }, Texts(lines, "TeamAWorkersText"));
        Assert.Equal(new[] { "0", "1" }, Texts(lines, "TeamAVPsText"));
    }

    static string TempFile(string name) => Path.Combine(Path.GetTempPath(), name);

    /// <summary>
    /// A copy of the replay with Blaus replaced by Verds, so the loaded file can be told by team
    /// A's name.
    /// </summary>
    static string OtherReplay()
    {
        string path = TempFile("other_replay.txt");
        File.WriteAllText(path, File.ReadAllText(Replay).Replace("Blaus", "Verds"));
        return path;
    }

    [Fact]
    public void NextAndPreviousGame()
    {
        List<string> lines = Play("call ReplayEventManager.ChooseReplayFile", Replay + ";" + OtherReplay(), "frames 2",
                                  "call ReplayEventManager.LoadNextGame", "call ReplayEventManager.LoadNextGame", "show GameNumberText", "show TeamANameLabel",
                                  "call ReplayEventManager.LoadPreviousGame", "show GameNumberText", "show TeamANameLabel");
        // The second LoadNextGame at game 2 of 2 leaves it there, and LoadPreviousGame goes back
        // to game 1 and Blaus.
        Assert.Equal(new[] { "Joc 2/2", "Joc 1/2" }, Texts(lines, "GameNumberText"));
        Assert.Equal(new[] { "Verds", "Blaus" }, Texts(lines, "TeamANameLabel"));
    }

    [Fact]
    public void TheQuitDialogHoldsInputUntilNoOrYes()
    {
        List<string> lines = PlayReplay("call ReplayEventManager.QuitButtonPress", "show GameDialog", "key RightArrow", "frames 20",
                                        "call ReplayEventManager.GoToEnd", "show RoundText", "call ReplayEventManager.DialogPressNo", "show GameDialog",
                                        "call ReplayEventManager.QuitButtonPress", "call ReplayEventManager.DialogPressYes", "frames 1", "show");
        Assert.Equal(new[] { "Vols tornar al menu?" }, Texts(lines, "DialogText"));
        // While the dialog is up, RightArrow and GoToEnd leave the replay at round 0.
        Assert.Equal(new[] { "Ronda 0" }, Texts(lines, "RoundText"));
        // DialogPressNo hides the dialog; QuitButtonPress then DialogPressYes leads, one frame on,
        // to the main menu, whose EventSystem is the last line printed.
        Assert.Equal("Not on screen: GameDialog", lines[lines.Count - 3]);
        Assert.Equal("EventSystem at=590,310 size=100x100", lines[lines.Count - 2]);
    }

    [Fact]
    public void OtherReplaysChosenInTheReplayScene()
    {
        List<string> lines = Play("call ReplayEventManager.ChooseReplayFile", Replay + ";" + Replay, "frames 2",
                                  "call ReplayEventManager.ChooseReplayFile", OtherReplay(), "show GameNumberText", "show TeamANameLabel");
        // Choosing again in the replay scene replaces both loaded games with the one new file,
        // whose team A is Verds.
        Assert.Equal(new[] { "Joc 1/1" }, Texts(lines, "GameNumberText"));
        Assert.Equal(new[] { "Verds" }, Texts(lines, "TeamANameLabel"));
    }

    [Fact]
    public void NewMapFromTheSizeAndSymmetryFields()
    {
        List<string> lines = Play("call ReplayEventManager.OpenMapEditor", "frames 1", "show UnitSelectorGroup",
                                  "set WidthInputField abc", "call MapEditorManager.OnWidthValueChanged", "set HeightInputField 70",
                                  "call MapEditorManager.OnHeightValueChanged", "set SymmetryDropdown 5", "call MapEditorManager.NewMapButtonClicked", "show",
                                  "set WidthInputField 30", "call MapEditorManager.OnWidthValueChanged", "set SymmetryDropdown 0",
                                  "call MapEditorManager.OnSymmetryValueChanged", "call MapEditorManager.RandomizeOffsets", "show");
        Assert.Equal("Not on screen: UnitSelectorGroup", lines[0]);
        // The width abc is not taken and the field goes back to 20; a height of 70 comes back as
        // 50.
        Assert.Equal(new[] { "20", "30" }, Texts(lines, "WidthInputField"));
        Assert.Equal(new[] { "50", "50" }, Texts(lines, "HeightInputField"));
        // The stub dropdown clamps 5 to its last index, 2, so it holds three options.
        Assert.StartsWith("SymmetryDropdown value=2 (VERTICAL)", Shown(lines, "SymmetryDropdown")[0]);
        // 20 by 50 cells of 10 pixels, centred in the 620x520 container.
        Assert.Equal("Board at=220,80 size=220x520", Shown(lines, "Board")[0]);
        // Cells fill 200x500 and a 10-pixel border makes 220x520, and 20 + (620 - 220) / 2 = 220;
        // each of the two shows lists 20 x 50 = 1000 cells.
        Assert.Equal(1000, Shown(lines, "CellSprite(Clone)").Count / 2);
        // Field 2 is color=..., and Substring(6) drops color=. In the second show the width (30)
        // and symmetry (0) differ from the map made with 20 and VERTICAL, and only their labels
        // take #CF0F00FF.
        Assert.Equal(new[] { "#000000FF", "#CF0F00FF" }, Shown(lines, "WidthText").Select(line => line.Split(' ')[2].Substring(6)));
        Assert.Equal(new[] { "#000000FF", "#000000FF" }, Shown(lines, "HeightText").Select(line => line.Split(' ')[2].Substring(6)));
        Assert.Equal(new[] { "#000000FF", "#CF0F00FF" }, Shown(lines, "SymmetryText").Select(line => line.Split(' ')[2].Substring(6)));
        // Random offsets fall within 0 to 998.
        Assert.All(Texts(lines, "xOffsetInputField").Concat(Texts(lines, "yOffsetInputField")), offset => Assert.InRange(int.Parse(offset), 0, 998));
        Assert.Equal(2, Shown(lines, "TownLoyaltyInputField").Count);
    }

    [Fact]
    public void ThePickedItemsButtonIsHighlighted()
    {
        List<string> lines = PlayEditor("show UnitSelectorGroup", "call MapEditorManager.SelectWater", "show UnitSelectorGroup");
        // Before SelectWater the mountain button carries the highlight colour #ECDA10FF, after it
        // the water button.
        Assert.Equal(new[] { "MountainSelectorButton", "WaterSelectorButton" }, lines.Where(line => line.Contains("#ECDA10FF")).Select(line => line.Trim().Split(' ')[0]));
    }

    [Fact]
    public void PaintingIsMirroredAndADragThatShrinksBackRestoresTheTiles()
    {
        List<string> lines = PlayEditor(EditorTile(2, 3), "click 0", "call MapEditorManager.SelectWater", EditorTile(6, 5), "click 0",
                                        "call MapEditorManager.SelectMountain", EditorTile(5, 5), "down 0", EditorTile(7, 6), "frames 1", "show Board");
        // The drag from [5,5] to [7,6] covers [6,5], painted water before, and the mirror 19 - x
        // gives [14,5] and [12,6]; [8,5] lies outside it.
        Assert.All(new[] { (2, 3), (17, 3), (5, 5), (6, 5), (7, 6), (14, 5), (12, 6) }, tile => Assert.Equal("image=Textures/Terrain/Mountain", Terrain(lines, tile.Item1, tile.Item2)));
        Assert.Equal("image=Textures/Terrain/Plains", Terrain(lines, 8, 5));
        lines = PlayEditor("call MapEditorManager.SelectWater", EditorTile(6, 5), "click 0", "call MapEditorManager.SelectMountain",
                           EditorTile(5, 5), "down 0", EditorTile(7, 6), "frames 1", EditorTile(5, 5), "frames 1", "up 0", "show Board");
        // Moving back to [5,5] before release leaves only that cell mountain: [6,5] and its mirror
        // [13,5] are water again, and [7,5] and [7,6] plains.
        Assert.Equal(new[] { "Mountain", "Water", "Plains", "Plains", "Mountain", "Water" },
                     new[] { (5, 5), (6, 5), (7, 5), (7, 6), (14, 5), (13, 5) }.Select(tile => Terrain(lines, tile.Item1, tile.Item2).Split('/')[2]));
        // On a 50x50 map a cell is 10 pixels, half the border: the last column and row are reached.
        lines = PlayEditor("set WidthInputField 50", "set HeightInputField 50", "call MapEditorManager.NewMapButtonClicked", "mouse 575 585", "click 0", "show Board");
        // The click at 575,585 falls on [49,49] and paints its mirror [0,49]; [48,48] beside it
        // stays plains.
        Assert.Equal(new[] { "Mountain", "Mountain", "Plains" }, new[] { (49, 49), (0, 49), (48, 48) }.Select(tile => Terrain(lines, tile.Item1, tile.Item2, 50, 50).Split('/')[2]));
    }

    [Fact]
    public void TownsNeutralUnitsAndBasesArePlacedWithTheirMirror()
    {
        // Unlike PlayEditor, this leaves the symmetry dropdown at its first option.
        List<string> lines = Play("call ReplayEventManager.OpenMapEditor", "frames 1", "call MapEditorManager.NewMapButtonClicked", "set TownLoyaltyInputField 300", "call MapEditorManager.OnTownLoyaltyValueChanged", "show TownLoyaltyInputField",
                                        "call MapEditorManager.SelectTown", EditorTile(1, 1), "click 0", "call MapEditorManager.SelectKnight", EditorTile(2, 2), "click 0",
                                        "call MapEditorManager.SelectTeamABase", EditorTile(3, 3), "click 0", "show Board");
        // Loyalty 300 comes back as 200. Below, rotation maps [x,y] to [19 - x, 19 - y], and an
        // entity's at is its cell's lower-left corner plus 5: the town at [1,1] gets [18,18], at
        // 80 + 25 * 18 + 5 = 535, and base A's mirror is base B.
        Assert.Equal(new[] { "200" }, Texts(lines, "TownLoyaltyInputField"));
        // The symmetry is the dropdown's first option, rotational.
        Assert.Equal(new[] { "Town_N at=110,120", "Town_N at=535,545", "Knight_N at=135,145", "Knight_N at=510,520", "Base_A at=160,170", "Base_B at=485,495" },
                     Shown(lines, "Entity(Clone)").Select(line => line.Split(' ')[1].Split('/')[2] + " " + line.Split(' ')[3]));
    }

    [Fact]
    public void TheRightButtonErasesUnitsAndTerrainWithTheirMirror()
    {
        List<string> lines = PlayEditor("call MapEditorManager.SelectTeamABase", EditorTile(3, 3), "click 0", "call MapEditorManager.SelectWater",
                                        EditorTile(5, 5), "click 0", EditorTile(16, 3), "click 1", EditorTile(14, 5), "click 1", "show");
        // Right clicks on the mirrors, [16,3] of base A's [3,3] and [14,5] of the water at [5,5],
        // erase both cells of each pair.
        Assert.Empty(Shown(lines, "Entity(Clone)"));
        Assert.Equal("image=Textures/Terrain/Plains", Terrain(lines, 5, 5));
        // With the bases gone, saving asks again for one base a team.
        Assert.Equal(new[] { "Posa 1 base per equip per guardar..." }, Texts(lines, "SaveMapText"));
    }

    [Fact]
    public void AMapIsSavedOnlyWithOneBaseATeam()
    {
        string path = TempFile("saved_map.txt");
        // Deleted first, so the file checked is the one this run writes.
        File.Delete(path);
        List<string> lines = PlayEditor("call MapEditorManager.SaveMapToFile", "show SaveMapText", "call MapEditorManager.SelectTeamABase", EditorTile(3, 3), "click 0",
                                        "call MapEditorManager.SelectTown", EditorTile(1, 1), "click 0", "set xOffsetInputField 12", "set yOffsetInputField 34",
                                        "show SaveMapText", "call MapEditorManager.SaveMapToFile", path);
        // The first show, before any base, asks for bases; once base A and its mirror are placed
        // the text reads Desa el mapa!.
        Assert.Equal(new[] { "Posa 1 base per equip per guardar...", "Desa el mapa!" }, Texts(lines, "SaveMapText"));
        // Save File: is the panel's prompt, printed before the path line is read as the answer.
        Assert.Equal("Save File:", lines[lines.Count - 2]);
        // The file holds size, the offsets typed in and the symmetry, then counted lists: five
        // empty ones, two towns with loyalty 50 where the mirror is written out too, an empty one,
        // then the bases of teams A and B on [3,3] and [16,3].
        Assert.Equal("20 20\n12 34\nHORIZONTAL\n0\n0\n0\n0\n0\n2\n1 1 50\n18 1 50\n0\n3 3\n16 3", File.ReadAllText(path));
    }

    [Fact]
    public void ASavedMapOpensWithItsTerrainTownsAndBases()
    {
        string path = TempFile("open_map.txt");
        File.WriteAllText(path, "20 20\n5 7\nVERTICAL\n1\n2 3\n0\n0\n0\n0\n1\n4 4 80\n0\n1 1\n1 18");
        List<string> lines = Play("call ReplayEventManager.OpenMapEditor", "frames 1", "call MapEditorManager.OpenMapFromFile", path, "show");
        // The file gives one cell [2,3] in its first list and one town [4,4] with loyalty 80; the
        // editor adds their vertical mirrors [2,16] and [4,15], at 90 + 25 * 15 + 5 = 470, and
        // puts base A on [1,1] and base B on [1,18].
        Assert.Equal(new[] { "Town_N at=185,195", "Town_N at=185,470", "Base_B at=110,545", "Base_A at=110,120" },
                     Shown(lines, "Entity(Clone)").Select(line => line.Split(' ')[1].Split('/')[2] + " " + line.Split(' ')[3]));
        Assert.Equal("image=Textures/Terrain/Mountain", Terrain(lines, 2, 16));
        // With both bases present saving is allowed, and the offset fields take 5 and 7 from the
        // file's second line.
        Assert.Equal(new[] { "Desa el mapa!" }, Texts(lines, "SaveMapText"));
        Assert.Equal(new[] { "5", "7" }, Texts(lines, "xOffsetInputField").Concat(Texts(lines, "yOffsetInputField")));
    }

    [Fact]
    public void TheEditorGoesBackToTheMainMenu()
    {
        List<string> lines = PlayEditor("call MapEditorManager.GoToMainMenu", "frames 1", "show");
        // Back at the menu, only EventSystem is printed.
        Assert.Equal(new[] { "EventSystem at=590,310 size=100x100", "" }, lines);
    }
}
