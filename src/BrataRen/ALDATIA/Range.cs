namespace BrataRen.ALDATIA
{
    /// <summary>
    /// An inclusive min/max pair of ints.
    /// </summary>
    public struct Range
    {
        public int min;
        public int max;

        public Range(int min, int max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
