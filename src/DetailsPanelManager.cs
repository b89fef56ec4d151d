/*
 * Switches between the entity and tile detail panels for a selected cell and fills them from cell
 * data and replay data. UpdateReplay must run before UpdateInfo is called with ENTITY, since
 * console logs are read from the stored replayData, which starts null.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetailsPanelManager
{
    EntityDetailsUpdater entityDetails;
    TileDetailsUpdater tileDetails;
    ReplayData replayData;

    GameObject tileDetailsGroup;
    Image tileDetailsGroupPanel;

    public DetailsPanelManager()
    {
        tileDetailsGroup = GameObject.Find("TileDetailsGroup");
        tileDetailsGroupPanel = GameObject.Find("TileDetailsGroupPanel").GetComponent<Image>();

        entityDetails = new EntityDetailsUpdater();
        tileDetails = new TileDetailsUpdater();
    }

    public void UpdateReplay(ReplayData _replayData)
    {
        this.replayData = _replayData;

        entityDetails.UpdateReplay(replayData.mapOffset);
        tileDetails.UpdateReplay(replayData.mapOffset);
    }

    private void ShowInfoType(TileInfoType infoType)
    {
        entityDetails.SetVisible(infoType == TileInfoType.ENTITY);
        // The tile panel stays visible for any type except EMPTY; the entity panel only for ENTITY.
        tileDetails.SetVisible(infoType != TileInfoType.EMPTY);
        tileDetailsGroupPanel.color = infoType.GetColor();
    }

    public void UpdateInfo(CellData cellData, int roundNum, TileInfoType infoType)
    {
        ShowInfoType(infoType);
        if (infoType == TileInfoType.ENTITY) {
            EntityInfo entityInfo = cellData.GetEntity();
            // Console logs are looked up per entity internal ID and per round, so they change as
            // the round number changes.
            string consoleLogs = replayData.GetConsoleLogs(entityInfo.GetInternalID(), roundNum);
            entityDetails.UpdateInfo(entityInfo, consoleLogs);
        }
        tileDetails.UpdateInfo(cellData);
        tileDetailsGroup.SetActive(true);
    }

    public void HideAllPanels()
    {
        // Deactivating the group hides everything at once; ShowInfoType(EMPTY) also resets both
        // sub-panels to hidden so the next UpdateInfo starts from that state.
        tileDetailsGroup.SetActive(false);
        ShowInfoType(TileInfoType.EMPTY);
    }
}
