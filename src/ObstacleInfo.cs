/*
 * Tracks an obstacle's location and its remaining health against its starting health. Damage
 * lowers health with a floor of zero, and the starting value is kept for the health fraction.
 */
using System;
using UnityEngine;

public class ObstacleInfo
{
    private Location location;
    private int health, initialHealth;

    public ObstacleInfo(Location _location, int _health)
    {
        location = _location;
        health = _health;
        initialHealth = _health;
    }

    public ObstacleInfo(int x, int y, int _health)
    {
        location = new Location(x, y);
        health = _health;
        initialHealth = _health;
    }

    public ObstacleInfo(ObstacleInfo original)
    {
        location = new Location(original.location);
        health = original.health;
        initialHealth = original.initialHealth;
    }

    public Location GetLocation()
    {
        return new Location(location);
    }

    public int GetHealth()
    {
        return health;
    }

    public bool IsDead()
    {
        return health <= 0;
    }

    public int GetInitialHealth()
    {
        return initialHealth;
    }

    /// <summary>
    /// The cast to float avoids integer division, so 30 of 120 gives 0.25. An initial health of
    /// zero yields NaN or infinity.
    /// </summary>
    public float GetHealthFraction()
    {
        return (float)health / initialHealth;
    }

    public void TakeDamage(int damage)
    {
        if (Utils.DEBUG) Debug.Assert(!health.Equals(0));
        // Clamps at zero, so 5 health taking 8 damage ends at 0 rather than -3.
        health = Math.Max(0, health - damage);
    }
}
