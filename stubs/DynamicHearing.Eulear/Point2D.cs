// Stand-in for the Eulear hearing-aid API: only what DORRAVEL.Models calls.
namespace DynamicHearing.Eulear.Utilities
{
    /// <summary>
    /// A point of a curve: X is the frequency and Y the value.
    /// </summary>
    public struct Point2D
    {
        public Point2D(int x, decimal y)
        {
            X = x;
            Y = y;
        }

        public int X { get; }

        public decimal Y { get; }
    }
}
