using Microsoft.Xna.Framework;

namespace sleep
{
    /// <summary>
    /// Where another rectangle lies against this one.
    /// </summary>
    public static class RectangleExtensions
    {
        public static bool IsObjectCompletelyInside(this Rectangle area, Rectangle obj)
        {
            return area.Contains(obj);
        }

        /// <summary>
        /// Across the edge: overlapping, but not wholly inside.
        /// </summary>
        public static bool IsObjectPartiallyInside(this Rectangle area, Rectangle obj)
        {
            return area.Intersects(obj) && !area.Contains(obj);
        }

        public static bool IsObjectCompletelyOutside(this Rectangle area, Rectangle obj)
        {
            return !area.Intersects(obj);
        }
    }
}
