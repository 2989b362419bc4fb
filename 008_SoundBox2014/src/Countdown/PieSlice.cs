/*
 * Builds a slice of a ring: Get traces an outer arc clockwise to the top, a line in to the inner
 * radius and an inner arc back, with GetPoint placing each angle on a circle.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace SoundBox2014.Countdown
{
    internal static class PieSlice
    {
        /// <summary>
        /// The part of the ring between the two radii that runs clockwise from angleDeg (0 at the
        /// top, as in SecondsBall) round to the top again: angle 0 gives the whole ring, 360 none.
        /// </summary>
        public static Geometry Get(double angleDeg, Point centre, int innerRadius, int outerRadius)
        {
            if (angleDeg >= 360)
            {
                return Geometry.Empty;
            }

            // An arc whose start and end points coincide draws nothing, so the whole ring is made
            // as the outer disc minus the inner one.
            if (angleDeg <= 0)
            {
                return new CombinedGeometry(GeometryCombineMode.Exclude,
                    new EllipseGeometry(centre, outerRadius, outerRadius),
                    new EllipseGeometry(centre, innerRadius, innerRadius));
            }

            // Both arcs sweep 360 - angleDeg degrees; for example, angle 90 sweeps 270, which
            // needs the large-arc flag.
            var largeArc = 360 - angleDeg > 180;
            var figure = new PathFigure { StartPoint = GetPoint(centre, outerRadius, angleDeg), IsClosed = true };
            figure.Segments.Add(new ArcSegment(GetPoint(centre, outerRadius, 0), new Size(outerRadius, outerRadius), 0, largeArc, SweepDirection.Clockwise, true));
            figure.Segments.Add(new LineSegment(GetPoint(centre, innerRadius, 0), true));
            figure.Segments.Add(new ArcSegment(GetPoint(centre, innerRadius, angleDeg), new Size(innerRadius, innerRadius), 0, largeArc, SweepDirection.Counterclockwise, true));

            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            return geometry;
        }

        private static Point GetPoint(Point centre, double radius, double angleDeg)
        {
            var rad = angleDeg * Math.PI / 180;
            // Sine for x and minus cosine for y put 0 degrees at the top and make angles grow
            // clockwise, since screen y runs downward.
            return new Point(centre.X + Math.Sin(rad) * radius, centre.Y - Math.Cos(rad) * radius);
        }
    }
}
