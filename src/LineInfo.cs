/*
 * Debug line segment between two board locations, drawn in one color.
 */
using UnityEngine;

public class LineInfo {
    public Location origin;
    public Location dest;
    public Color color;

    public LineInfo(Location _origin, Location _dest, Color _color) {
        origin = _origin;
        dest = _dest;
        color = _color;
    }
}
