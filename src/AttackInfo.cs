/*
 * Plain record of one attack: its origin and destination cells, its attack type and the attacking
 * team.
 */
using UnityEngine;

public class AttackInfo {
    public AttackType attackType;
    public Location origin;
    public Location dest;
    public Team team;

    public AttackInfo(Location _origin, Location _dest, AttackType _attackType, Team _team) {
        origin = _origin;
        dest = _dest;
        attackType = _attackType;
        team = _team;
    }
}
