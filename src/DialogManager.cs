/*
 * Shows a confirmation dialog that pauses the replay while open; Yes in ExitToMenu mode loads the
 * main menu, while No only closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public enum DialogMode { ExitToMenu }

public class DialogManager
{
    private ReplayManager replayManager;

    private GameObject dialog;
    private Text dialogText;

    private DialogMode mode;

    public DialogManager(ReplayManager _replayManager)
    {
        replayManager = _replayManager;
        dialog = GameObject.Find("GameDialog");
        dialogText = GameObject.Find("DialogText").GetComponent<Text>();
        // Hidden at startup, after Find has located it while it was still active.
        dialog.SetActive(false);
    }

    public void UpdateReplay()
    {
        dialog.SetActive(false);
    }

    public bool IsActive()
    {
        // Reports only the dialog object's own active flag, not whether its parents are active.
        return dialog.activeSelf;
    }

    private void SetMode(DialogMode _mode)
    {
        this.mode = _mode;
        if (mode == DialogMode.ExitToMenu)
        {
            // Only ExitToMenu sets a text; other modes keep whatever text was shown last.
            dialogText.text = "Vols tornar al menu?";
        }
    }

    public void Show(DialogMode _mode)
    {
        SetMode(_mode);
        // The replay is paused before the dialog appears, and nothing in this class resumes it.
        replayManager.Pause();
        dialog.SetActive(true);
    }

    public void PressYes()
    {
        dialog.SetActive(false);
        // Only ExitToMenu acts on Yes; other modes just close.
        if (mode == DialogMode.ExitToMenu)
        {
            SceneLoader.LoadMainMenu();
        }
    }

    public void PressNo()
    {
        dialog.SetActive(false);
    }
}
