using UnityEngine;

public class RoundPanel : MonoBehaviour
{
    [SerializeField] public GameObject progressBar;
    private ProgressBar gameProgressBar;
    private int totalRounds;
    private Board board;
    private ReplayManager replayManager;

    public void Initialize(ReplayManager _replayManager)
    {
        replayManager = _replayManager;
        gameProgressBar = Instantiate(progressBar, transform.position, transform.rotation, gameObject.transform).GetComponent<ProgressBar>();
    }

    public void UpdateReplay(int _totalRounds)
    {
        totalRounds = _totalRounds;
        gameProgressBar.Initialize(new Color(.125f, .125f, .125f), GetComponent<RectTransform>().rect.xMin, new Vector2(0, GetComponent<RectTransform>().rect.height), 0);
        SetRound(0);
    }

    public void SetRound(int round)
    {
        // Round r of N fills r/N of the panel width. N = 0 would divide by zero, so UpdateReplay
        // must be given a positive count.
        gameProgressBar.UpdateSize(GetComponent<RectTransform>().rect.width * round / totalRounds);
    }

    public void OnClick() {
        // The OnClick event happens BEFORE lerping methods are called, but AFTER the Update events
        Vector2 localCursor;
        // Convert mouse position into local coordinates of the round panel
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), Input.mousePosition, Camera.main, out localCursor);
        // Get the local coordinates of the round panel relative to itself (because anchoring is not referential)
        float xPos = (localCursor - GetComponent<RectTransform>().rect.min).x;
        float width = GetComponent<RectTransform>().rect.width;
        // A click at x of width w jumps to floor(N*x/w). A click at the far right edge lands on the
        // last round, N-1.
        int roundToJumpTo = Mathf.Min(Mathf.FloorToInt(totalRounds * xPos / width), totalRounds - 1);
        // Pauses first so playback does not move on from the round that was jumped to.
        replayManager.Pause();
        replayManager.JumpToRound(roundToJumpTo);
    }
}
