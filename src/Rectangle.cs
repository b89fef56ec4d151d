using System;

public class Rectangle
{
    public Location minLoc;
    public Location maxLoc;
    // min stands for minimum loc (x, y), max for max loc (x, y)
    public Rectangle(Location l1, Location l2)
    {
        // Corners are normalised, so the two locations may be given in any order.
        minLoc = new Location(Math.Min(l1.x, l2.x), Math.Min(l1.y, l2.y));
        maxLoc = new Location(Math.Max(l1.x, l2.x), Math.Max(l1.y, l2.y));
    }
    public Rectangle(int x1, int x2, int y1, int y2)
    {
        minLoc = new Location(Math.Min(x1, x2), Math.Min(y1, y2));
        maxLoc = new Location(Math.Max(x1, x2), Math.Max(y1, y2));
    }
    /// <summary>
    /// Inclusive on both edges: the rectangle from [0,0] to [2,2] contains [2,2].
    /// </summary>
    public bool Contains(Location loc)
    {
        return minLoc.x <= loc.x && loc.x <= maxLoc.x && minLoc.y <= loc.y && loc.y <= maxLoc.y;
    }
    /// <summary>
    /// Returns a new rectangle that combines the two input rectangles together, using their min and max in both
    /// axes to create this new rectangle
    /// </summary>
    public static Rectangle Union(Rectangle r1, Rectangle r2)
    {
        int minX = Math.Min(r1.minLoc.x, r2.minLoc.x);
        int maxX = Math.Max(r1.maxLoc.x, r2.maxLoc.x);
        int minY = Math.Min(r1.minLoc.y, r2.minLoc.y);
        int maxY = Math.Max(r1.maxLoc.y, r2.maxLoc.y);
        // The constructor takes both x values first, then both y values.
        return new Rectangle(minX, maxX, minY, maxY);
    }
    public override string ToString()
    {
        return minLoc + " - " + maxLoc;
    }
}
