/*
 * Plain record pairing an origin and a destination board location with the acting team.
 */
using UnityEngine;

public class Action
{
    public Location origin;
    public Location dest;
    public Team team;
    public Action(Location _origin, Location _dest, Team _team) {
        origin = _origin;
        dest = _dest;
        team = _team;
    }
}
