namespace BrataRen.ALDATIA
{
    /// <summary>
    /// Width and height in whole units. The grid component stores one.
    /// </summary>
    public struct Size
    {
        public int width;
        public int height;

        public Size(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
