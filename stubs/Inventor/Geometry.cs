// Stand-in for the part of Autodesk Inventor's API that the add-in calls: transient geometry and
// curves, computed for real in Inventor's internal length unit (cm) and in radians.
using System;

namespace Inventor
{
    public class Point
    {
        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }

        public Point Copy() => new Point(X, Y, Z);

        public Vector VectorTo(Point point) => new Vector(point.X - X, point.Y - Y, point.Z - Z);

        public void TranslateBy(Vector vector)
        {
            X += vector.X;
            Y += vector.Y;
            Z += vector.Z;
        }
    }

    public class Point2d
    {
        public Point2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }

    public class Vector
    {
        public Vector(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }

        internal double Length => Math.Sqrt(DotProduct(this));

        public void Normalize() => ScaleBy(1.0 / Length);

        public void ScaleBy(double scale)
        {
            X *= scale;
            Y *= scale;
            Z *= scale;
        }

        internal double DotProduct(Vector vector) => X * vector.X + Y * vector.Y + Z * vector.Z;

        internal Vector CrossProduct(Vector vector) =>
            new Vector(Y * vector.Z - Z * vector.Y, Z * vector.X - X * vector.Z, X * vector.Y - Y * vector.X);
    }

    /// <summary>
    /// A direction: the components are scaled to length 1.
    /// </summary>
    public class UnitVector
    {
        public UnitVector(double x, double y, double z)
        {
            Vector vector = new Vector(x, y, z);
            vector.Normalize();
            X = vector.X;
            Y = vector.Y;
            Z = vector.Z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        /// <summary>
        /// The angle between the two directions, from 0 to pi.
        /// </summary>
        public double AngleTo(UnitVector vector) =>
            Math.Acos(Math.Max(-1.0, Math.Min(1.0, X * vector.X + Y * vector.Y + Z * vector.Z)));
    }

    public class TransientGeometry
    {
        public UnitVector CreateUnitVector(double x, double y, double z) => new UnitVector(x, y, z);

        public Point2d CreatePoint2d(double x, double y) => new Point2d(x, y);
    }

    public class Box2d
    {
        public Box2d(Point2d minPoint, Point2d maxPoint)
        {
            MinPoint = minPoint;
            MaxPoint = maxPoint;
        }

        public Point2d MinPoint { get; }
        public Point2d MaxPoint { get; }
    }

    public enum CurveEntityTypeEnum
    {
        kUnknownCurve,
        kLineSegmentCurve,
        kCircularArcCurve,
        kCircleCurve
    }

    /// <summary>
    /// Evaluates a curve whose length grows evenly with its parameter, from 0 to endParam.
    /// </summary>
    public class CurveEvaluator
    {
        private readonly double endParam;
        private readonly double lengthPerParam;

        internal CurveEvaluator(double endParam, double lengthPerParam)
        {
            this.endParam = endParam;
            this.lengthPerParam = lengthPerParam;
        }

        public void GetParamExtents(out double startParam, out double endParam)
        {
            startParam = 0.0;
            endParam = this.endParam;
        }

        public void GetLengthAtParam(double fromParam, double toParam, out double length)
        {
            length = Math.Abs(toParam - fromParam) * lengthPerParam;
        }
    }

    public class LineSegment
    {
        /// <summary>
        /// Lines closer than this (cm) meet; directions closer than this (in sine squared) are
        /// parallel.
        /// </summary>
        private const double Tolerance = 1e-6;

        public LineSegment(Point startPoint, Point endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }

        /// <summary>
        /// The parameter is the distance from the start point.
        /// </summary>
        public CurveEvaluator Evaluator => new CurveEvaluator(StartPoint.VectorTo(EndPoint).Length, 1.0);

        public LineSegment Copy() => new LineSegment(StartPoint.Copy(), EndPoint.Copy());

        /// <summary>
        /// The point where this line and the other line cross, both taken as whole lines. Null when
        /// they don't meet: parallel, or passing each other.
        /// </summary>
        public ObjectsEnumerator IntersectWithCurve(object curve)
        {
            LineSegment line = (LineSegment)curve;
            Vector direction = StartPoint.VectorTo(EndPoint);
            Vector otherDirection = line.StartPoint.VectorTo(line.EndPoint);
            Vector between = StartPoint.VectorTo(line.StartPoint);
            Vector normal = direction.CrossProduct(otherDirection);
            double normalSquared = normal.DotProduct(normal);

            if (normalSquared <= Tolerance * direction.DotProduct(direction) * otherDirection.DotProduct(otherDirection)
                || Math.Abs(between.DotProduct(normal)) > Tolerance * Math.Sqrt(normalSquared))
                return null;

            direction.ScaleBy(between.CrossProduct(otherDirection).DotProduct(normal) / normalSquared);
            Point point = StartPoint.Copy();
            point.TranslateBy(direction);
            return new ObjectsEnumerator(point);
        }
    }

    public class Arc3d
    {
        private readonly Point center;
        private readonly UnitVector majorAxis;
        private readonly double radius;
        private readonly double sweepAngle;

        /// <summary>
        /// The arc starts on majorAxis from the centre and turns by sweepAngle about normal.
        /// </summary>
        public Arc3d(Point center, UnitVector normal, UnitVector majorAxis, double radius, double sweepAngle)
        {
            this.center = center;
            Normal = normal;
            this.majorAxis = majorAxis;
            this.radius = radius;
            this.sweepAngle = sweepAngle;
        }

        public UnitVector Normal { get; }

        /// <summary>
        /// The parameter is the angle turned from the start, so the length is radius times angle.
        /// </summary>
        public CurveEvaluator Evaluator => new CurveEvaluator(sweepAngle, radius);

        /// <summary>
        /// An arc of a circle has both radii equal.
        /// </summary>
        public void GetArcData(ref double[] center, ref double[] majorAxis, ref double[] normal, out double radius, out double minorRadius, out double sweepAngle)
        {
            center = new[] { this.center.X, this.center.Y, this.center.Z };
            majorAxis = new[] { this.majorAxis.X, this.majorAxis.Y, this.majorAxis.Z };
            normal = new[] { Normal.X, Normal.Y, Normal.Z };
            radius = this.radius;
            minorRadius = this.radius;
            sweepAngle = this.sweepAngle;
        }
    }

    /// <summary>
    /// A circle of a sketch profile. Its centre is in the sketch's coordinates.
    /// </summary>
    public class Circle
    {
        public Circle(Point2d center, double radius)
        {
            Center = center;
            Radius = radius;
        }

        internal Point2d Center { get; }

        public double Radius { get; }
    }
}
