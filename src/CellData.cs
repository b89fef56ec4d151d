/*
 * Models one board cell: its terrain, its fixed location and at most one entity. Debug assertions
 * require that an entity is added only to an empty cell and removed only from an occupied one. The
 * copy constructor builds a new EntityInfo from the original's entity, so changes to the copy's
 * entity don't reach the original.
 */
using UnityEngine;

public class CellData
{
    private EntityInfo entityInfo;
    public TerrainType terrainType;
    private Location location;

    public CellData(Location _location)
    {
        terrainType = TerrainType.Plains;
        location = _location;
    }

    public CellData(CellData original)
    {
        if (original.HasEntity())
        {
            entityInfo = new EntityInfo(original.GetEntity());
        }
        terrainType = original.terrainType;
        location = original.GetLocation();
    }

    public Location GetLocation()
    {
        // Returns a new Location built from the stored one rather than the stored object itself.
        return new Location(location);
    }

    public bool HasEntity()
    {
        return entityInfo != null;
    }

    public EntityInfo GetEntity()
    {
        if (Utils.DEBUG) Debug.Assert(entityInfo != null);
        return entityInfo;
    }

    public void AddEntity(EntityInfo _entityInfo)
    {
        if (Utils.DEBUG) Debug.Assert(entityInfo == null);
        if (Utils.DEBUG) Debug.Assert(entityInfo != _entityInfo);
        entityInfo = _entityInfo;
    }

    public void RemoveEntity()
    {
        if (Utils.DEBUG) Debug.Assert(entityInfo != null);
        entityInfo = null;
    }

    public override string ToString()
    {
        string answer = "";

        if (HasEntity()) {
            var entityInfo = GetEntity();
            answer += entityInfo.GetTeam().ToString() + entityInfo.GetDisplayedID() + " " + entityInfo.GetCurrentHealth() + "/" + entityInfo.GetMaxHealth();
        }

        // Pads the label to at least 10 characters so cells line up in text dumps; a 6-character
        // label gets 4 spaces, and an empty cell becomes 10 spaces.
        string padding = answer.Length < 10 ? new string(' ', 10 - answer.Length) : "";
        answer += padding;

        return answer;
    }

    public string GetSpritePath() {
        return TerrainTypeMethods.GetSpritePath(terrainType);
    }
}
