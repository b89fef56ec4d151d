/*
 * Binds one team's scoreboard Text objects, found by names made of the team enum's string plus a
 * suffix, and refreshes them each round from TeamInfo. Every named object must exist in the scene
 * when the constructor runs. UpdateReplay zeroes all counters for a new game. UpdateInfo writes
 * the current values and hides the winner image, which only SetAsWinner shows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TeamInfoUpdater {
  Team team;
  Text nameText;
  GameObject winnerImage;
  Text victoryPointText;
  Dictionary<ResourceType, Text> resourceTexts;
  Dictionary<EntityType, Text> entityTexts;
  Text totalResourceValueText;

  public TeamInfoUpdater(Team _team) {
    team = _team;
    // For Team.TeamA, the name looked up is "TeamANameLabel".
    nameText = GameObject.Find(team + "NameLabel").GetComponent<Text>();
    winnerImage = GameObject.Find(team + "WinnerImage");
    victoryPointText = GameObject.Find(team + "VPsText").GetComponent<Text>();
    resourceTexts = new Dictionary<ResourceType, Text>();
    resourceTexts.Add(ResourceType.Wood, GameObject.Find(team + "WoodText").GetComponent<Text>());
    resourceTexts.Add(ResourceType.Iron, GameObject.Find(team + "IronText").GetComponent<Text>());
    resourceTexts.Add(ResourceType.Crystal, GameObject.Find(team + "CrystalText").GetComponent<Text>());
    entityTexts = new Dictionary<EntityType, Text>();
    entityTexts.Add(EntityType.Worker, GameObject.Find(team + "WorkersText").GetComponent<Text>());
    entityTexts.Add(EntityType.Scout, GameObject.Find(team + "ScoutsText").GetComponent<Text>());
    entityTexts.Add(EntityType.Soldier, GameObject.Find(team + "SoldiersText").GetComponent<Text>());
    entityTexts.Add(EntityType.Archer, GameObject.Find(team + "ArchersText").GetComponent<Text>());
    entityTexts.Add(EntityType.Knight, GameObject.Find(team + "KnightsText").GetComponent<Text>());
    entityTexts.Add(EntityType.Mage, GameObject.Find(team + "MagesText").GetComponent<Text>());
    entityTexts.Add(EntityType.Catapult, GameObject.Find(team + "CatapultsText").GetComponent<Text>());
    entityTexts.Add(EntityType.Base, GameObject.Find(team + "BaseCountText").GetComponent<Text>());
    entityTexts.Add(EntityType.Tower, GameObject.Find(team + "TowerCountText").GetComponent<Text>());
    entityTexts.Add(EntityType.Barrack, GameObject.Find(team + "BarrackCountText").GetComponent<Text>());
    entityTexts.Add(EntityType.Town, GameObject.Find(team + "TownsText").GetComponent<Text>());
    totalResourceValueText = GameObject.Find(team + "TotalValueText").GetComponent<Text>();
    // The label starts as the enum name until ReplayManager passes the replay's team name.
    UpdateReplay(team.ToString());
  }

  public void UpdateReplay(string teamName) {
    nameText.text = teamName;
    winnerImage.SetActive(false);
    victoryPointText.text = "0";
    totalResourceValueText.text = "0";
    foreach (KeyValuePair<ResourceType, Text> entry in resourceTexts) {
      entry.Value.text = "0";
    }
    foreach (KeyValuePair<EntityType, Text> entry in entityTexts) {
      entry.Value.text = "0";
    }
  }

  public void UpdateInfo(TeamInfo teamInfo) {
    victoryPointText.text = teamInfo.victoryPoints.ToString();
    // The "0" format rounds the resource values to whole numbers with no decimals.
    totalResourceValueText.text = teamInfo.GetTotalResourceValue().ToString("0");
    foreach (KeyValuePair<ResourceType, Text> entry in resourceTexts) {
      entry.Value.text = teamInfo.GetResources(entry.Key).ToString("0");
    }
    foreach (KeyValuePair<EntityType, Text> entry in entityTexts) {
      entry.Value.text = teamInfo.GetEntityCount(entry.Key).ToString();
    }
    // Hiding the winner image on every update removes the marker when playback is moved back from
    // the end.
    winnerImage.SetActive(false);
  }

  public void SetAsWinner() {
    winnerImage.SetActive(true);
  }
}
