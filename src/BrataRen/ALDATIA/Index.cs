namespace BrataRen.ALDATIA
{
    /// <summary>
    /// A grid cell: x is the column, y the row.
    /// </summary>
    public struct Index
    {
        public int x;
        public int y;

        public Index(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
