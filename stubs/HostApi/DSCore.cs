// Stand-in for the host's API (DSCore): not the real host, only the colour the node library uses.
namespace DSCore
{
    public class Color
    {
        public static Color ByARGB(int a = 255, int r = 0, int g = 0, int b = 0)
        {
            return new Color { Alpha = (byte)a, Red = (byte)r, Green = (byte)g, Blue = (byte)b };
        }

        public byte Alpha { get; private set; }

        public byte Red { get; private set; }

        public byte Green { get; private set; }

        public byte Blue { get; private set; }
    }
}
