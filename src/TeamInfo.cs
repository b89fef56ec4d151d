/*
 * Holds one team's name, victory points, per-resource amounts and per-type entity counts. The copy
 * constructor builds new dictionaries so later changes to a copy leave the source untouched,
 * AddEntity and RemoveEntity keep the counts in step, and GetTotalResourceValue weighs both
 * dictionaries into one total.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamInfo
{
    public string name;
    public Team team;
    public int victoryPoints;
    public Dictionary<ResourceType, float> resourceCount;
    public Dictionary<EntityType, int> entityCount;

    public TeamInfo(string _name, Team _team)
    {
        name = _name;
        team = _team;
        victoryPoints = 0;
        resourceCount = new Dictionary<ResourceType, float>();
        entityCount = new Dictionary<EntityType, int>();
    }

    public TeamInfo(TeamInfo o)
    {
        this.name = o.name;
        this.team = o.team;
        this.victoryPoints = o.victoryPoints;
        // Values are floats and ints, so copying entries gives an independent copy.
        this.resourceCount = new Dictionary<ResourceType, float>();
        foreach (KeyValuePair<ResourceType, float> entry in o.resourceCount)
            resourceCount[entry.Key] = entry.Value;
        this.entityCount = new Dictionary<EntityType, int>();
        foreach (KeyValuePair<EntityType, int> entry in o.entityCount)
            this.entityCount[entry.Key] = entry.Value;
    }

    public void SetResourcesAndVictoryPoints(float wood, float iron, float crystal, int _victoryPoints)
    {
        // Replaces the whole dictionary, so afterwards it holds exactly these three resources.
        resourceCount = new Dictionary<ResourceType, float>
        {
            {ResourceType.Wood, wood},
            {ResourceType.Iron, iron},
            {ResourceType.Crystal, crystal}
        };
        victoryPoints = _victoryPoints;
    }

    public float GetResources(ResourceType resourceType)
    {
        // A missing resource is inserted with 0 before being read, so this getter can grow the
        // dictionary.
        if (!resourceCount.ContainsKey(resourceType)) resourceCount.Add(resourceType, 0);
        return resourceCount[resourceType];
    }

    public float GetTotalResourceValue()
    {
        float res = 0;
        foreach (KeyValuePair<ResourceType, float> entry in resourceCount)
        {
            // Stored amounts and entity counts are each weighted by a per-type factor; three
            // entities of one type add three times that type's GetResourceValue().
            res += entry.Value * entry.Key.GetInitialResourceValueMultiplier();
        }

        foreach (KeyValuePair<EntityType, int> entry in entityCount)
        {
            res += entry.Value * entry.Key.GetResourceValue();
        }

        return res;
    }

    public void AddEntity(EntityInfo entityInfo)
    {
        Utils.DEBUG_VERBOSE_3("Add Entity " + entityInfo);
        EntityType entityType = entityInfo.GetEntityType();
        if (!entityCount.ContainsKey(entityType)) entityCount.Add(entityType, 0);
        entityCount[entityType]++;
    }

    public void RemoveEntity(EntityInfo entityInfo)
    {
        Utils.DEBUG_VERBOSE_3("Remove Entity " + entityInfo);
        EntityType entityType = entityInfo.GetEntityType();
        // Counts never go below zero: removing a type that is missing or already at 0 is logged
        // and ignored.
        if (!entityCount.ContainsKey(entityType) || entityCount[entityType] <= 0)
        {
            Utils.DEBUG_VERBOSE_3("Can't subtract entity type - not in dict");
            return;
        }
        entityCount[entityType]--;
    }

    public int GetEntityCount(EntityType entityType)
    {
        // Like GetResources, an unseen type is stored as 0 before returning.
        if (!entityCount.ContainsKey(entityType)) entityCount.Add(entityType, 0);
        return entityCount[entityType];
    }

    public override string ToString()
    {
        return name + " (" + team + "): " + victoryPoints + " VPs.\n ";
    }
}
