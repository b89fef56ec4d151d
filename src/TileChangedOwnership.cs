/*
 * Records that the tile at one location passed from one team to another.
 */
using UnityEngine;

public class TileChangedOwnership {
    public Location location;
    public Team oldTeam;
    public Team newTeam;

    public TileChangedOwnership(Location _location, Team _oldTeam, Team _newTeam) {
        location = _location;
        oldTeam = _oldTeam;
        newTeam = _newTeam;
    }
}
