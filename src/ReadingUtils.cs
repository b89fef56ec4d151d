/*
 * Static helpers that read a replay held as an array of lines. Each call consumes one or more
 * lines and advances the caller's lineIndex by ref, so successive calls read in sequence. Lines
 * parse as strings, int lists, ints, floats, or a location. Three consecutive lines can also be
 * read as wood, iron and crystal values in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ReadingUtils : MonoBehaviour
{
    public static string ReadNextLine(string[] replay, ref int lineIndex)
    {
        // Post-increment returns the current line and leaves lineIndex on the next one; an index
        // past the end throws IndexOutOfRangeException.
        return replay[lineIndex++];
    }
    public static List<string> ReadNextLineAsStringList(string[] replay, ref int lineIndex)
    {
        // Split() with no arguments splits on any whitespace, and adjacent separators yield empty
        // tokens, so values need single separators to parse.
        return ReadNextLine(replay, ref lineIndex).Split().Select(x => x.Trim(' ')).ToList();
    }
    public static List<int> ReadNextLineAsIntList(string[] replay, ref int lineIndex)
    {
        List<string> stringList = ReadNextLineAsStringList(replay, ref lineIndex);
        List<int> intList = new List<int>();
        foreach (string numString in stringList)
        {
            intList.Add(int.Parse(numString));
        }
        return intList;
    }
    public static Location ReadNextLineAsLocation(string[] replay, ref int lineIndex)
    {
        List<string> intPair = ReadNextLineAsStringList(replay, ref lineIndex);
        // Only the first two tokens are used; any extra tokens on the line are ignored.
        int intX = int.Parse(intPair[0]);
        int intY = int.Parse(intPair[1]);
        return new Location(intX, intY);
    }
    public static int ReadNextLineAsInt(string[] replay, ref int lineIndex)
    {
        return int.Parse(ReadNextLine(replay, ref lineIndex));
    }
    public static float ReadNextLineAsFloat(string[] replay, ref int lineIndex)
    {
        return Utils.StringToFloat(ReadNextLine(replay, ref lineIndex));
    }

    public static Dictionary<ResourceType, int> ReadNextLinesAsIntPerResource(string[] replay, ref int lineIndex)
    {
        Dictionary<ResourceType, int> intPerResource = new Dictionary<ResourceType, int>();
        // Reads three lines in the fixed order wood, iron, crystal; a duplicate key cannot occur
        // because each is added once.
        intPerResource.Add(ResourceType.Wood, ReadNextLineAsInt(replay, ref lineIndex));
        intPerResource.Add(ResourceType.Iron, ReadNextLineAsInt(replay, ref lineIndex));
        intPerResource.Add(ResourceType.Crystal, ReadNextLineAsInt(replay, ref lineIndex));
        return intPerResource;
    }
    public static Dictionary<ResourceType, float> ReadNextLinesAsFloatPerResource(string[] replay, ref int lineIndex)
    {
        Dictionary<ResourceType, float> floatPerResource = new Dictionary<ResourceType, float>();
        floatPerResource.Add(ResourceType.Wood, ReadNextLineAsFloat(replay, ref lineIndex));
        floatPerResource.Add(ResourceType.Iron, ReadNextLineAsFloat(replay, ref lineIndex));
        floatPerResource.Add(ResourceType.Crystal, ReadNextLineAsFloat(replay, ref lineIndex));
        return floatPerResource;
    }
    public static Location AddDirectionToLocation(Location loc, int dir)
    {
        // Index 8 is a zero offset, and 0 to 7 step through the eight neighbours, e.g. dir 3 adds
        // (-1,-1); values outside 0..8 throw.
        int[] dirOffsetX = new int[] { 0, -1, -1, -1, 0, 1, 1, 1, 0 };
        int[] dirOffsetY = new int[] { 1, 1, 0, -1, -1, -1, 0, 1, 0 };
        return new Location(loc.x + dirOffsetX[dir], loc.y + dirOffsetY[dir]);
    }
}
