/*
 * Turns player input (mouse clicks, keyboard shortcuts and UI button callbacks) into calls on the
 * replay manager, the selected tile manager, the round panel and the dialog manager. ReplayManager
 * builds these collaborators and hands them over through Initialize. It then calls
 * CheckMouseClicked and CheckKeyPressed once per Unity frame from its own Update. Most handlers
 * return early while a dialog is open, so playback and selection cannot change behind it. A held
 * W, A, S or D key repeats tile movement after a delay, counted in two fields that persist across
 * frames.
 */
using UnityEngine;

public class ReplayEventManager : MonoBehaviour {

    /// <summary>
    /// These references are set only by Initialize. replayManager stays null when Initialize has
    /// not run, and ChooseReplayFile relies on that to choose between loading the replay scene and
    /// reloading the file list.
    /// </summary>
    ReplayManager replayManager;
    SelectedTileManager selectedTileManager;
    BoardUpdater boardUpdater;
    DialogManager dialogManager;
    RoundPanelUpdater roundPanelUpdater;

    /// <summary>
    /// framesWithWASDPressed counts consecutive frames in which the same movement key has been
    /// held, and keyPressed records which key that is. Switching keys restarts the count.
    /// </summary>
    int framesWithWASDPressed = 0;
    KeyCode keyPressed = KeyCode.None;

    public void Initialize(ReplayManager _replayManager, SelectedTileManager _selectedTileManager, BoardUpdater _boardUpdater,
            DialogManager _dialogManager, RoundPanelUpdater _roundPanelUpdater) {
        replayManager = _replayManager;
        selectedTileManager = _selectedTileManager;
        boardUpdater = _boardUpdater;
        dialogManager = _dialogManager;
        roundPanelUpdater = _roundPanelUpdater;
    }

    public void CheckMouseClicked() {
        if (dialogManager.IsActive()) return;

        // GetMouseButtonUp(0) is true only on the frame the left button is released, so one click
        // selects once.
        if (Input.GetMouseButtonUp(0)) {
            replayManager.SelectClickedTile();
        }
    }

    Location GetKeyOffset(KeyCode key) {
        if (key == KeyCode.W) {
            return new Location(0, 1);
        }
        if (key == KeyCode.A) {
            return new Location(-1, 0);
        }
        if (key == KeyCode.S) {
            return new Location(0, -1);
        }
        if (key == KeyCode.D) {
            return new Location(1, 0);
        }
        return new Location(0,0);
    }

    public void CheckKeyPressed() {
        if (dialogManager.IsActive()) return;

        // The else-if chain runs at most one shortcut per frame, checked in this order, so Space
        // wins over any key pressed in the same frame.
        if (Input.GetKeyDown(KeyCode.Space)) {
            replayManager.TogglePause();
        } else if (Input.GetKeyDown(KeyCode.RightArrow)) {
            replayManager.PlaySingleRound();
        } else if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            replayManager.JumpToPreviousRound();
        } else if (Input.GetKeyDown(KeyCode.UpArrow)) {
            replayManager.Speedup();
        } else if (Input.GetKeyDown(KeyCode.DownArrow)) {
            replayManager.Slowdown();
        } else if (Input.GetKeyDown(KeyCode.V)) {
            replayManager.ToggleVisuals();
        } else if (Input.GetKeyDown(KeyCode.W)) {
            replayManager.MoveSelectedTile(0, 1);
        } else if (Input.GetKeyDown(KeyCode.A)) {
            replayManager.MoveSelectedTile(-1, 0);
        }else if (Input.GetKeyDown(KeyCode.S)) {
            replayManager.MoveSelectedTile(0, -1);
        }else if (Input.GetKeyDown(KeyCode.D)) {
            replayManager.MoveSelectedTile(1, 0);
        }else if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Q)) {
            selectedTileManager.RemoveSelectedTile();
        }

        // Trace for holding W: frame 1 moves once through GetKeyDown above. The count then runs 1
        // to 25 with no repeat, and from 26 on it moves on every even count (26, 28, 30, ...).
        // Repeats therefore fire every second frame after a 25-frame pause, so their speed follows
        // the frame rate.
        int delay = 25;
        if (Input.GetKey(KeyCode.W)) {
            // A different movement key than the last one restarts the delay, so changing direction
            // does not inherit the previous key's repeat state.
            if (keyPressed != KeyCode.W) {
                framesWithWASDPressed = 0;
            }
            keyPressed = KeyCode.W;
            framesWithWASDPressed += 1;
            if (framesWithWASDPressed > delay && framesWithWASDPressed%2==0) {
                replayManager.MoveSelectedTile(0, 1);
            }
        } else if (Input.GetKey(KeyCode.A)) {
            if (keyPressed != KeyCode.A) {
                framesWithWASDPressed = 0;
            }
            keyPressed = KeyCode.A;
            framesWithWASDPressed += 1;
            if (framesWithWASDPressed > delay && framesWithWASDPressed%2==0) {
                replayManager.MoveSelectedTile(-1, 0);
            }
        }else if (Input.GetKey(KeyCode.S)) {
            if (keyPressed != KeyCode.S) {
                framesWithWASDPressed = 0;
            }
            keyPressed = KeyCode.S;
            framesWithWASDPressed += 1;
            if (framesWithWASDPressed > delay && framesWithWASDPressed%2==0) {
                replayManager.MoveSelectedTile(0, -1);
            }
        }else if (Input.GetKey(KeyCode.D)) {
            if (keyPressed != KeyCode.D) {
                framesWithWASDPressed = 0;
            }
            keyPressed = KeyCode.D;
            framesWithWASDPressed += 1;
            if (framesWithWASDPressed > delay && framesWithWASDPressed%2==0) {
                replayManager.MoveSelectedTile(1, 0);
            }
        }else {
            // With no movement key held, both fields clear, so the next press starts a fresh
            // delay.
            keyPressed = KeyCode.None;
            framesWithWASDPressed = 0;
        }
    }
    /// <summary>
    /// These button callbacks mirror the keyboard shortcuts and share the same open-dialog guard.
    /// </summary>
    public void RoundPanelClicked() {
        if (dialogManager.IsActive()) return;
        roundPanelUpdater.RoundPanelClicked();
    }

    public void TogglePause() {
        if (!dialogManager.IsActive()) replayManager.TogglePause();
    }

    public void JumpToPreviousRound() {
        if (dialogManager.IsActive()) return;
        replayManager.JumpToPreviousRound();
    }

    public void PlaySingleRound() {
        if (dialogManager.IsActive()) return;
        replayManager.PlaySingleRound();
    }

    public void GoToStart() {
        if (dialogManager.IsActive()) return;
        // JumpToRound resets the in-round frame, so the start is shown from the beginning of round
        // 0.
        replayManager.JumpToRound(0);
    }

    public void GoToEnd() {
        if (dialogManager.IsActive()) return;
        replayManager.JumpToEnd();
    }

    public void Speedup() {
        if (dialogManager.IsActive()) return;
        replayManager.Speedup();
    }

    public void Slowdown() {
        if (dialogManager.IsActive()) return;
        replayManager.Slowdown();
    }

    public void QuitButtonPress() {
        // Only one dialog can be opened from here; a second press while it is showing does
        // nothing.
        if (dialogManager.IsActive()) {
            return;
        }
        dialogManager.Show(DialogMode.ExitToMenu);
    }

    /// <summary>
    /// The Yes and No handlers have no dialog guard, because they are the answers to the open
    /// dialog.
    /// </summary>
    public void DialogPressYes() {
        dialogManager.PressYes();
    }

    public void DialogPressNo() {
        dialogManager.PressNo();
    }

    /// <summary>
    /// This handler and the game-switching and scene handlers below have no dialog check.
    /// </summary>
    public void ToggleVisuals() {
        replayManager.ToggleVisuals();
    }

    public void ChooseReplayFile() {
        // Playback is paused before the blocking file panel opens, and the last argument asks the
        // panel to allow several files. An empty result or an empty first path leaves everything
        // unchanged. Otherwise the paths go into Utils.REPLAY_FILE_PATH_ARRAY, which
        // ReplayManager.UpdatedReplayList reads to rebuild the game list starting at game 0.
        if (replayManager != null) replayManager.Pause();
        string[] paths = SFB.StandaloneFileBrowser.OpenFilePanel("Open File", "", "", true);
        if (paths.Length > 0 && !paths[0].Equals("")) {
            Utils.REPLAY_FILE_PATH_ARRAY = paths;
            if (replayManager == null) {
                SceneLoader.LoadReplayScene();
            } else {
                replayManager.UpdatedReplayList();
            }
        }
    }

    public void OpenClientGuideURL() {
        Application.OpenURL("https://imgur.com/a/n1htpgU");
    }

    public void LoadPreviousGame() {
        replayManager.LoadPreviousGame();
    }

    public void LoadNextGame() {
        replayManager.LoadNextGame();
    }

    public void OpenMapEditor(){
        SceneLoader.LoadMapEditor();
    }

    public void GoToMainMenu(){
        SceneLoader.LoadMainMenu();
    }

    public void Quit(){
        Application.Quit();
    }
}
