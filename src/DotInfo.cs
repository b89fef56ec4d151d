/*
 * Debug marker drawn at one board location in a given color.
 */
using UnityEngine;

public class DotInfo {
    public Location location;
    public Color color;

    public DotInfo(Location _location, Color _color) {
        location = _location;
        color = _color;
    }

    public override string ToString() {
        return "Dot " + location + ", " + color;
    }
}
