/*
 * Plays back one or more replay files. Start calls Initialize, waits one frame, then loads game 0
 * from Utils.REPLAY_FILE_PATH_ARRAY. Each game is parsed once into ReplayData and cached by its
 * index, and UpdateReplay pushes the cached data to every UI updater, then pauses at round 0. Time
 * inside a round is an integer frame from 0 up to framesPerRound. While unpaused, Update adds
 * framesPerUpdate to it each Unity frame, and passing framesPerRound moves to the next round.
 * Input is polled through ReplayEventManager each frame before playback advances.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class ReplayManager : MonoBehaviour {
  /// <summary>
  /// A round is split into 1000 ticks. The default 80.001 ticks per update is truncated to 80 when
  /// added, so frame goes 80, 160, ..., 960, then 1040, which wraps to 40 in the next round. That
  /// averages 12.5 Unity frames per round.
  /// </summary>
  private int framesPerRound = 1000;
  private float framesPerUpdate = 1000.0f/12.5f + 0.001f;

  MarketManager marketManager;

  TeamInfoUpdater teamAInfoUpdater;
  TeamInfoUpdater teamBInfoUpdater;
  DetailsPanelManager detailsPanelManager;
  RoundPanelUpdater roundPanelUpdater;
  BoardUpdater boardUpdater;
  SelectedTileManager selectedTileManager;
  ReplayEventManager eventManager;
  DialogManager dialogManager;
  MenuBarManager menuBarManager;

  /// <summary>
  /// Parsed replays, keyed by their index in the path array. The cache is cleared only when the
  /// file list is reloaded.
  /// </summary>
  SortedDictionary<int, ReplayData> replayDataMap;
  ReplayData currentReplayData;

  int currentGameId;
  int totalGameCount;
  /// <summary>
  /// This is false while UpdateReplay rebuilds the UI, and Update does nothing until it turns true.
  /// </summary>
  bool containsReplay;

  [HideInInspector]
  public int currentRoundIndex;
  int frame;
  bool isPaused;
  bool isPlayingSingleRound;

  /// <summary>
  /// As a coroutine, Start runs Initialize, yields one frame, and only then loads the replay list.
  /// </summary>
  IEnumerator Start() {
    Initialize();
    yield return null;
    UpdatedReplayList();
  }

  /// <summary>
  /// Construction order matters: SelectedTileManager needs the details panel and board updaters,
  /// and the event manager receives the finished objects. A GameObject named "EventSystem" with a
  /// ReplayEventManager component must exist in the scene.
  /// </summary>
  public void Initialize() {
    containsReplay = false;
    replayDataMap = new SortedDictionary<int, ReplayData>();
    marketManager = new MarketManager();
    teamAInfoUpdater = new TeamInfoUpdater(Team.TeamA);
    teamBInfoUpdater = new TeamInfoUpdater(Team.TeamB);
    detailsPanelManager = new DetailsPanelManager();
    roundPanelUpdater = new RoundPanelUpdater(this);
    boardUpdater = new BoardUpdater();
    selectedTileManager = new SelectedTileManager(detailsPanelManager, boardUpdater);
    dialogManager = new DialogManager(this);
    eventManager = GameObject.Find("EventSystem").GetComponent<ReplayEventManager>();
    eventManager.Initialize(this, selectedTileManager, boardUpdater, dialogManager, roundPanelUpdater);
    menuBarManager = new MenuBarManager();
  }

  public void UpdatedReplayList() {
      replayDataMap.Clear();
      // The game count is taken from the path array, and game 0 is always loaded first.
      totalGameCount = Utils.REPLAY_FILE_PATH_ARRAY.Length;
      UpdateReplay(0);
  }

  public void LoadNextGame() {
    // Example with 3 games: from game 2, 2+1 is not below 3, so nothing happens.
    if (currentGameId+1 < totalGameCount) {
      UpdateReplay(currentGameId+1);
    }
  }

  public void LoadPreviousGame() {
    if (currentGameId > 0) {
      UpdateReplay(currentGameId-1);
    }
  }

  public void UpdateReplay(int _currentGameId) {
    containsReplay = false;
    currentGameId = _currentGameId;
    detailsPanelManager.HideAllPanels();
    // A game that was already parsed is reused. Otherwise its file is read (initial data, then
    // actions) and cached.
    if (replayDataMap.ContainsKey(currentGameId)) {
      Debug.Log("Loading computed replay " + currentGameId);
      currentReplayData = replayDataMap[currentGameId];
    } else {
      Debug.Log("Computing replay " + currentGameId);
      currentReplayData = new ReplayData(Utils.REPLAY_FILE_PATH_ARRAY[currentGameId]);
      currentReplayData.ReadInitialData();
      currentReplayData.ReadActions();
      replayDataMap.Add(currentGameId, currentReplayData);
    }
    dialogManager.UpdateReplay();
    menuBarManager.UpdateReplay(currentGameId+1, totalGameCount);
    marketManager.UpdateReplay();
    teamAInfoUpdater.UpdateReplay(currentReplayData.teamA);
    teamBInfoUpdater.UpdateReplay(currentReplayData.teamB);
    boardUpdater.UpdateReplay(currentReplayData.terrainMap);
    selectedTileManager.UpdateReplay(currentReplayData.mapSize);
    roundPanelUpdater.UpdateReplay(currentReplayData.GetRoundCount());
    detailsPanelManager.UpdateReplay(currentReplayData);
    // The replay is marked ready only after every updater has the new data. It then opens paused
    // at round 0.
    containsReplay = true;
    isPaused = true;
    JumpToRound(0);
  }

  public void ToggleVisuals() {
    boardUpdater.ToggleVisuals();
    menuBarManager.ToggleVisuals();
  }

  public void ResetRoundFrame() {
    frame = 0;
  }

  void UpdateRoundIndex(int nround) {
    currentRoundIndex = nround;
    roundPanelUpdater.UpdateRoundIndex(nround, frame);
  }

  public void SetRound(int nround, bool advancingFromPreviousRound) {
    UpdateRoundIndex(nround);
    // nextRoundData is the following round, or the same round when this is the last one. The board
    // uses both, together with advancingFromPreviousRound, to animate between them.
    RoundData roundData = currentReplayData.roundDataVec[Math.Min(nround, currentReplayData.roundDataVec.Count)];
    RoundData nextRoundData = roundData;
    if (nround+1 < currentReplayData.roundDataVec.Count) {
      nextRoundData = currentReplayData.roundDataVec[Math.Min(nround+1, currentReplayData.roundDataVec.Count)];
    }
    selectedTileManager.ChangeRoundData(roundData); // do this first, so the state of the invisible bugs don't hide entities
    marketManager.UpdateInfo(roundData.marketInfo);
    teamAInfoUpdater.UpdateInfo(roundData.teamAInfo);
    teamBInfoUpdater.UpdateInfo(roundData.teamBInfo);
    boardUpdater.UpdateRoundData(roundData, nextRoundData, advancingFromPreviousRound);
  }

  public void AdvanceToNextRound() {
    int newRound = currentRoundIndex + 1;
    // The frame is not reset here, so the leftover ticks from AdvanceFrame carry into the new
    // round.
    SetRound(newRound, true);
  }

  public void JumpToRound(int nround) {
    // Resetting the frame first shows the target round from its start. The board is told that this
    // is a jump, not a step forward.
    ResetRoundFrame();
    SetRound(nround, false);
  }

  public void JumpToEnd() {
    // The last round is at index Count-1.
    JumpToRound(currentReplayData.roundDataVec.Count-1);
  }

  public void Pause() {
    isPaused = true;
  }

  public void Unpause() {
    isPaused = false;
  }

  public void TogglePause() {
    isPaused = !isPaused;
  }

  public void PlaySingleRound() {
    // This only acts while paused. AdvanceFrame pauses again at the next round boundary.
    if (isPaused) {
      isPlayingSingleRound = true;
      Unpause();
    }
  }

  public void JumpToPreviousRound() {
    Pause();
    // Trace: at round 5, frame 400, the first press restarts round 5 at frame 0, and a second
    // press goes to round 4. At round 0, frame 0, it stays at round 0.
    if (frame == 0) {
      JumpToRound(Math.Max(0, currentRoundIndex - 1));
    } else {
      JumpToRound(currentRoundIndex);
    }
  }

  public void Speedup() {
    // Each step multiplies by 1.5, capped at one round per Unity frame. From 80.001 it goes to
    // 120, 180, 270, 405, 607.5, 911.3, then 1000.
    framesPerUpdate = Math.Min(framesPerRound, 1.5f * framesPerUpdate);
  }

  public void Slowdown() {
    // Each step divides by 1.5, with a floor of 5 ticks, which is 200 Unity frames per round.
    framesPerUpdate = Math.Max(5f, framesPerUpdate / 1.5f);
  }

  public void MoveSelectedTile(int xOff, int yOff) {
    Location loc = selectedTileManager.GetSelectedLocation();
    // With no location yet, movement starts from the map centre. The offset location is passed
    // through GetModuloLocation with the map width and height, and the cell is selected with ANY,
    // so an entity on it is preferred.
    if (loc==null) {
      loc = new Location(currentReplayData.mapSize.x/2, currentReplayData.mapSize.y/2);
    }
    Location newLoc = loc.AddOffset(xOff, yOff).GetModuloLocation(currentReplayData.mapSize.x, currentReplayData.mapSize.y);
    RoundData roundData = currentReplayData.roundDataVec[currentRoundIndex];
    selectedTileManager.SetSelectedTile(roundData.GetCell(newLoc), currentRoundIndex, TileInfoType.ANY);
  }
  public void CycleSelectedTile() {
    // When a cell is selected, its info type cycles. Otherwise the cell at the last location is
    // reselected.
    if (selectedTileManager.ContainsCellData()) {
      selectedTileManager.CycleInfoType(currentRoundIndex);
    } else {
      Location loc = selectedTileManager.GetSelectedLocation();
      RoundData roundData = currentReplayData.roundDataVec[currentRoundIndex];
      selectedTileManager.SetSelectedTile(roundData.GetCell(loc), currentRoundIndex, TileInfoType.ANY);
    }
  }
  public void SelectClickedTile() {
    selectedTileManager.SelectClickedTile(currentReplayData.roundDataVec[currentRoundIndex]);
  }

  public float GetRoundFraction() {
    // Progress through the current round from 0 to 1; for example, frame 400 gives 0.4.
    return (float)frame/framesPerRound;
  }

  // computes whether the state after moving to the next round is unobservable in the replay (id est, we've reached the end of replay)
  private bool EndOfReplay() {
      if (currentReplayData == null) Debug.Log("null replay data");
    return currentRoundIndex + 1 >= currentReplayData.roundDataVec.Count;
  }

  void AdvanceFrame() {
    if (EndOfReplay()) {
      // At the last round, any winner other than TeamA marks TeamB. Playback then pauses with the
      // frame back at 0.
      if (currentReplayData.winner == Team.TeamA) teamAInfoUpdater.SetAsWinner(); else teamBInfoUpdater.SetAsWinner();
      Pause();
      ResetRoundFrame();
    } else {
      frame += (int) framesPerUpdate;
      if (frame >= framesPerRound) {
        // Example at full speed: frame goes 0 + 1000 = 1000, becomes 0, and the round advances on
        // every Unity frame.
        frame = Mathf.Min(frame-framesPerRound, framesPerRound); // mod just in case we are doing more than 1 round per frame (once the game is sped up, this line ensures the game doesn't miss portions of the animation)
        AdvanceToNextRound();
        // A single-round step stops right after its first round boundary, at frame 0 of the new
        // round.
        if (isPlayingSingleRound) {
          isPlayingSingleRound = false;
          Pause();
          ResetRoundFrame();
        }
      }
    }
    // The panel and board update on every call, including the end-of-replay call, so the display
    // matches the reset frame.
    roundPanelUpdater.UpdateRoundIndex(currentRoundIndex, frame);
    boardUpdater.UpdateFrame(GetRoundFraction());
  }

  // Update is called in each frame
  void Update() {
    // Nothing runs until a replay has been fully loaded by UpdateReplay.
    if (!containsReplay) return;
    if (currentReplayData == null) {
      Debug.LogWarning("Replay data is null");
      return;
    }
    RaycastHit hit;
    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
    // The name of whatever collider is under the mouse is printed to the console each frame.
    if (Physics.Raycast(ray, out hit)){
      print (hit.collider.name);
    }

    eventManager.CheckMouseClicked();
    eventManager.CheckKeyPressed();

    // Input is handled before the frame advances, so a pause or jump pressed this frame takes
    // effect before any movement.
    if (!isPaused) {
      AdvanceFrame();
    }
  }
}
