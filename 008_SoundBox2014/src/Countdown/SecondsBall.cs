/*
 * Places the seconds ball on a circle inside the dial, moving clockwise from twelve o'clock, and
 * returns the ball's top-left corner.
 */
using System;
using System.Windows;

namespace SoundBox2014.Countdown
{
    internal static class SecondsBall
    {
        public static Point GetPos(Point centrePt, int seconds, double ballRadius, int innerCircleRadius)
        {
            // The orbit sits 1.5 ball radii inside the inner circle: inner 90 with ball radius 7.5
            // gives 78.75.
            var bigR = innerCircleRadius - 3.0 * ballRadius / 2.0;
            var deg = 360.0 * seconds / 60.0;
            var x = centrePt.X + Math.Sin(deg * Math.PI / 180) * bigR;
            var y = centrePt.Y - Math.Cos(deg * Math.PI / 180) * bigR;
            return new Point(x - ballRadius, y - ballRadius);

        }
    }
}
