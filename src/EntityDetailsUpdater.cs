/*
 * Fills the unit details panel and console from one EntityInfo, turning each sub-panel on or off
 * by the entity's type and build state. Each panel's text is written only when that panel is
 * shown, so hidden panels keep whatever text they held from an earlier entity. The constructor
 * looks up every widget by name and then hides the panel through UpdateReplay.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EntityDetailsUpdater
{
    GameObject mainPanel;

    // ID Panel
    GameObject idPanel;

    // Bytecode Panel
    GameObject bytecodePanel;

    // Attack Panel
    GameObject attackDamagePanel;
    GameObject attackDelayPanel;

    // Move Panel
    GameObject moveDelayPanel;

    // Gather Panel
    Dictionary<ResourceType, GameObject> carriedResourcesPanels;

    // Build Turns
    GameObject buildTurnsPanel;

    // Texts
    private Image sprite;
    private Text idText;
    private Text healthText;
    private Text buildTurnsText;
    private Text attackDamageText;
    private Dictionary<ResourceType, Text> carriedResourcesTexts;
    private Text bytecodeText;
    private Text attackDelayText;
    private Text moveDelayText;

    // Metainfo
    private Image bytecodeImage;

    // Console
    GameObject consolePanel;
    TextMeshProUGUI consoleText;

    Location mapOffset;

    /// <summary>
    /// GameObject.Find only returns active objects, so all these widgets must be active when this
    /// runs; the UpdateReplay call at the end hides them only after every lookup.
    /// </summary>
    public EntityDetailsUpdater()
    {
        mainPanel = GameObject.Find("UnitDetails");
        sprite = GameObject.Find("UnitDetailsSpriteImage").GetComponent<Image>();

        idPanel = GameObject.Find("UnitDetailsID");
        idText = GameObject.Find("UnitDetailsIDText").GetComponent<Text>();
        healthText = GameObject.Find("UnitDetailsHealthText").GetComponent<Text>();

        attackDamagePanel = GameObject.Find("UnitDetailsAD");
        attackDamageText = GameObject.Find("UnitDetailsADText").GetComponent<Text>();

        // Both dictionaries use the same three resource keys; UpdateInfo indexes the text
        // dictionary with the panel dictionary's keys, so a key added to one must be added to the
        // other.
        carriedResourcesPanels = new Dictionary<ResourceType, GameObject>
        {
            { ResourceType.Wood, GameObject.Find("UnitDetailsCarriedWood") },
            { ResourceType.Iron, GameObject.Find("UnitDetailsCarriedIron") },
            { ResourceType.Crystal, GameObject.Find("UnitDetailsCarriedCrystal") }
        };

        carriedResourcesTexts = new Dictionary<ResourceType, Text>
        {
            { ResourceType.Wood, GameObject.Find("UnitDetailsCarriedWoodText").GetComponent<Text>() },
            { ResourceType.Iron, GameObject.Find("UnitDetailsCarriedIronText").GetComponent<Text>() },
            { ResourceType.Crystal, GameObject.Find("UnitDetailsCarriedCrystalText").GetComponent<Text>() }
        };

        bytecodePanel = GameObject.Find("UnitDetailsBytecode");
        bytecodeText = GameObject.Find("UnitDetailsBytecodeText").GetComponent<Text>();
        bytecodeImage = GameObject.Find("UnitDetailsBytecodePanel").GetComponent<Image>();

        attackDelayPanel = GameObject.Find("UnitDetailsAttackCD");
        attackDelayText = GameObject.Find("UnitDetailsAttackCDText").GetComponent<Text>();

        moveDelayPanel = GameObject.Find("UnitDetailsMoveCD");
        moveDelayText = GameObject.Find("UnitDetailsMoveCDText").GetComponent<Text>();

        buildTurnsPanel = GameObject.Find("UnitDetailsBuildTurns");
        buildTurnsText = GameObject.Find("UnitDetailsBuildTurnsText").GetComponent<Text>();

        consolePanel = GameObject.Find("Console");
        consoleText = GameObject.Find("ConsoleText").GetComponent<TextMeshProUGUI>();
        UpdateReplay(new Location(0, 0));
    }

    public void UpdateReplay(Location _mapOffset)
    {
        // Every new replay starts with the panel and console hidden.
        this.mapOffset = _mapOffset;
        SetVisible(false);
    }

    public void UpdateInfo(EntityInfo entityInfo, string consoleLog)
    {
        sprite.overrideSprite = Resources.Load<Sprite>(entityInfo.GetSpritePath());
        
        healthText.text = entityInfo.GetCurrentHealth() + "/" + entityInfo.GetMaxHealth();
        
        bool isTown = (entityInfo.GetEntityType() == EntityType.Town);
        bool isBuilt = entityInfo.IsBuilt();

        // Attack and movement count as present when the entity type's base attack damage or move
        // delay is above zero; a value of 0 hides those panels.
        bool hasAttack = (entityInfo.GetEntityType().GetAttackDamage() > 0);
        bool hasMovement = (entityInfo.GetEntityType().GetMoveDelay() > 0);
        bool hasGather = entityInfo.GetEntityType().CanCarryResources();

        idPanel.SetActive(!isTown);
        if (!isTown)
        {
            idText.text = entityInfo.GetDisplayedID().ToString();
        }
        
        attackDamagePanel.SetActive(hasAttack);
        if (hasAttack)
        {
            attackDamageText.text = entityInfo.GetAttackDamage().ToString();
        }

        foreach (KeyValuePair<ResourceType, GameObject> entry in carriedResourcesPanels)
        {
            // Carried resources are shown only for built entities whose type can carry them.
            entry.Value.SetActive(isBuilt & hasGather);
            if (isBuilt & hasGather)
            {
                // Resource amounts are formatted to two decimals, so 1.5 shows as 1.50.
                carriedResourcesTexts[entry.Key].text = entityInfo.GetCarriedResources(entry.Key).ToString("0.00");
            }
        }

        // The panel needs the entity to be built and not a town, but the text below is refreshed
        // for any built entity, towns included.
        bytecodePanel.SetActive(!isTown & isBuilt);
        if (isBuilt)
        {
            bytecodeText.text = entityInfo.GetBytecodeUsed().ToString();
            // The background takes a fixed color only when bytecode used is strictly above
            // MAX_ENERGY; a value equal to it stays clear.
            bytecodeImage.color = entityInfo.GetBytecodeUsed() > GameConstants.MAX_ENERGY ? new Color(0.8666667f, 0.3137255f, 0.3137255f) : Color.clear;
        }

        attackDelayPanel.SetActive(isBuilt & hasAttack);
        if (isBuilt & hasAttack)
        {
            attackDelayText.text = entityInfo.GetAttackDelay().ToString();
        }

        moveDelayPanel.SetActive(isBuilt & hasMovement);
        if (isBuilt & hasMovement)
        {
            moveDelayText.text = entityInfo.GetMoveDelay().ToString("0.00");
        }

        // Unbuilt entities show the remaining build turns instead of the delay and resource
        // panels.
        buildTurnsPanel.SetActive(!isBuilt);
        if (!isBuilt)
        {
            buildTurnsText.text = entityInfo.GetBuildTurnsRemaining().ToString();
        }

        // The console text is replaced for every entity, whatever its type or build state.
        consoleText.text = consoleLog;
    }

    public void SetVisible(bool visible)
    {
        mainPanel.SetActive(visible);
        consolePanel.SetActive(visible);
    }
}
