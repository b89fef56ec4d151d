/*
 * Keeps the round label and the RoundPanel component in step with playback. While a round is
 * partway through (nframe above 0), both show the next round, since the board is animating toward
 * it. For example, round 3 at frame 0 shows 3, and at frame 40 shows 4. The constructor finds both
 * objects by name and starts with a single round.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundPanelUpdater {
    RoundPanel roundPanel;
    Text roundText;

    public RoundPanelUpdater(ReplayManager replayManager) {
        roundText = GameObject.Find("RoundText").GetComponent<Text>();
        roundPanel = GameObject.Find("RoundPanel").GetComponent<RoundPanel>();
        roundPanel.Initialize(replayManager);

        UpdateReplay(1);
    }

    public void UpdateReplay(int totalRounds) {
        UpdateRoundIndex(0,0);
        roundPanel.UpdateReplay(totalRounds);
    }

    public void UpdateRoundIndex(int nround, int nframe){
        if(nframe==0) {
            roundText.text = "Ronda " + nround;
            roundPanel.SetRound(nround);
        } else {
            roundText.text = "Ronda " + (nround+1);
            roundPanel.SetRound(nround+1);
        }
    }

    public void RoundPanelClicked() {
        roundPanel.OnClick();
    }
}
