/*
 * Mutable 2D point: Translate and Rotate change this instance in place and return it so calls can
 * chain, while Clone gives an independent copy to transform instead.
 */
namespace Bratera.Service.Common.Model.Image
{
    public class Point
    {
        public double X { get; set; }
        public double Y { get; set; }

        public Point() { }

        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public Point Clone()
        {
            return new Point(X, Y);
        }

        public void SetCoordinates(double x, double y)
        {
            X = x;
            Y = y;
        }

        public Point Translate(double dx, double dy)
        {
            this.X += dx;
            this.Y += dy;
            return this;
        }

        /// <summary>
        /// Rotates about the origin by an angle in degrees, converted to radians; the old X is kept
        /// because X is overwritten before Y is computed, e.g. (1,0) by 90 gives about (0,1).
        /// </summary>
        public Point Rotate(double angle)
        {
            var theta = System.Math.PI / 180 * angle;
            var previousX = X;
            var previousY = Y;

            this.X = System.Math.Cos(theta) * previousX - System.Math.Sin(theta) * previousY;
            this.Y = System.Math.Sin(theta) * previousX + System.Math.Cos(theta) * previousY;

            return this;
        }

        public override string ToString()
        {
            return $"{X},{Y}";
        }
    }
}
