/*
 * Mutable integer X and Y coordinate pair, set through the constructor.
 */
namespace SettlersEngine
{
    public class Point
    {
        public int X;
        public int Y;

        public Point(int x, int y)
        {
            X = x; Y = y;
        }
    }
}
