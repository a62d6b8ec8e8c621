/*
 * Level description as a list of wall object records.
 */
using System.Collections.Generic;

public class LevelData
{
    public List<WallObjectData> pieces;
}
