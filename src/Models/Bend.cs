/*
 * Models one bend of a bent tube. A bend is an optional Inventor arc plus the straight line
 * segments that lead into it, and the class derives lengths, sweep angle, radius and rotation from
 * that geometry. EvaluatePathGeometryEdges walks a path's edges and collects lines until it
 * reaches an arc. For each arc it builds one Bend holding the collected lines and links it to the
 * bend before it, which GetRotation later reads for relative rotation. GetTruePathData separately
 * turns a curve sequence into corner points, using extendLine to find where a straight run meets
 * the next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using MELDERIA.TubePipe.Enums;

namespace MELDERIA.TubePipe.Models
{
    public class Bend
    {
        /// <summary>
        /// Bend number; bends built by EvaluatePathGeometryEdges get one more than the list's count
        /// at creation.
        /// </summary>
        private int _id;
        /// <summary>
        /// Scale applied to every length and to the radius read from Inventor: an internal length
        /// of 25 becomes 2.5.
        /// </summary>
        private double _unitLength = 0.1;
        /// <summary>
        /// Fixed unit vector built in DoProcess; GetRotation measures every arc normal against it.
        /// </summary>
        private UnitVector _utemp;
        private Arc3d _arc3d;
        /// <summary>
        /// Sweep angle and scaled radius, filled only when Arc3DSegment is assigned a non-null arc.
        /// </summary>
        private double _angle;
        private double _radius;
        /// <summary>
        /// Last computed rotation; GetRotation returns it unchanged when the bend has no arc, so a
        /// fresh straight part gives 0.
        /// </summary>
        private double _rotate;
        /// <summary>
        /// Written only by the FeedLength getter, which recomputes it on every read.
        /// </summary>
        private double _feedLength;
        private bool _rotationIsRelative;
        private bool _includeBendInFeedLength;
        /// <summary>
        /// Straight segments that precede this bend's arc along the path.
        /// </summary>
        private List< LineSegment> _lineSegments;
        /// <summary>
        /// Bend created just before this one, set by EvaluatePathGeometryEdges; null for the first
        /// bend of a list.
        /// </summary>
        private Bend _prevBend;

        public Bend(int id)
        {
            // Rotation defaults to relative; IncludeBendInFeedLength stays false until set.
            _rotationIsRelative = true;

            _id = id;

            DoProcess();
        }
        /// <summary>
        ///     Bukle Id
        ///     "S" for straight part
        /// </summary>
        public String BendId
        {
            get
            {
                if (_arc3d != null)
                    return _id.ToString();
                else
                    return "S";
            }
        }

        public List< LineSegment> LineSegments
        {
            get
            {
                return _lineSegments;
            }
        }

        public double Rotation
        {
            get
            {
                return GetRotation();
            }
        }

        public double BendLength
        {
            get
            {
                if (_arc3d != null)
                    return GetPipeLength(_arc3d);
                else
                    return 0.0;
            }
        }

        public double CutLength
        {
            get
            {
                // Straight lengths plus arc length, both scaled: lines of 30 and 20 and an arc of
                // 15.7 internal units give 3 + 2 + 1.57 = 6.57.
                return GetSum() + BendLength;
            }
        }

        public double BendAngle
        {
            get
            {
                return _angle;
            }
        }

        public double BendRadius
        {
            get
            {
                return _radius;
            }
        }

        public bool HasBend
        {
            get
            {
                return _arc3d != null;
            }
        }

        /// <summary>
        ///     If bend rotation value is Relative, it returns its diffrence between previous bend
        ///     Otherwise, it returns absulote rotate value
        /// </summary>
        public bool RotationIsRelative
        {
            get
            {
                return _rotationIsRelative;
            }
            set
            {
                _rotationIsRelative = value;
            }
        }

        /// <summary>
        ///     If it is true; bend length is calculated to feed length too
        ///     else it only calculates staright lenght.
        /// </summary>
        public bool IncludeBendInFeedLength
        {
            get
            {
                return _includeBendInFeedLength;
            }
            set
            {
                _includeBendInFeedLength = value;
            }
        }

        public double FeedLength
        {
            get
            {
                // Summed on every read, so segments added to LineSegments after construction are
                // counted.
                _feedLength = GetSum();

                if (_includeBendInFeedLength)
                    return _feedLength + BendLength;
                else
                    return _feedLength;
            }
        }

        public Arc3d Arc3DSegment
        {
            get
            {
                return _arc3d;
            }
            set
            {
                _arc3d = value;

                // Keeps BendAngle and BendRadius in step with the arc; assigning null leaves the
                // previous values in place.
                fillAngleRadiusValues();
            }
        }

        private void DoProcess()
        {
            _lineSegments = new List<LineSegment>();

            // AddInServer.inventorApplication must be set before any Bend is created. The Z axis is the
            // reference for the absolute rotation.
            _utemp = AddInServer.inventorApplication.TransientGeometry.CreateUnitVector(0, 0, 1);
        }

        /// <summary>
        /// Evaluate the input pathgeometry output drivepoints
        /// </summary>
        /// <param name="curveEnumerator"></param>
        public static List<Point> GetTruePathData(System.Collections.IEnumerator curveEnumerator)
        {
            // Holds the straight run since the last arc; each arc closes the run and emits at most
            // one point.
            List<Inventor.LineSegment> _lineSegments = new List<Inventor.LineSegment>();
            List<Point> _points = new List<Point>();
            List<object> curveList = new List<object>();

            // The enumerator is drained first so the loop can look one element past each arc.
            while (curveEnumerator.MoveNext())
            {
                curveList.Add(curveEnumerator.Current);
            }

            // Example: line, arc, line, arc, line yields the first start point, a corner after
            // each of the first two runs and the final end point, four points in all.
            for (int i = 0; i < curveList.Count; i++)
            {
                object curveSegment = curveList[i];

                if (curveSegment is Inventor.LineSegment)
                    _lineSegments.Add(curveSegment as Inventor.LineSegment);
                else if (curveSegment is Inventor.Arc3d)
                {
                    if (_lineSegments.Count > 0)
                    {
                        // The element right after the arc; if it is another arc, or the arc is
                        // last, this is null and the run ends at its own end point.
                        LineSegment nextSegment = curveList.Count - 1 > i ? curveList[i + 1] as LineSegment : null;

                        EvaluateLineSegments(_lineSegments, _points, nextSegment);
                    }

                    // Runs with no lines, such as two arcs in a row, add no point.
                    _lineSegments.Clear();
                }
                else
                    throw new ApplicationException
                        ("Wrong Curve Segment Exception. That segment is wrong curve type.");

            }

            // The run after the last arc has nothing to meet, so it ends at its last segment's end
            // point.
            if (_lineSegments.Count > 0)
                EvaluateLineSegments(_lineSegments, _points, null);

            return _points;
        }

        private static void EvaluateLineSegments(List<LineSegment> lines,
                                                   List<Point> points,
                                                   LineSegment nextSegment)
        {
            LineSegment first = lines[0];
            LineSegment last = lines[lines.Count - 1];
         
            // Only the very first run contributes a start point; later runs add just their end
            // corner.
            if (points.Count == 0)
                points.Add(first.StartPoint);

            if (nextSegment != null)
            {
                points.Add(extendLine(last, nextSegment));
            }
            else
            {
              
                points.Add(last.EndPoint);
            }
        }
       
        private static Point extendLine(LineSegment line,LineSegment nextSegment)
        {
            // Both segments are lengthened by Constants.GEOMETRY_TOL at each end so that segments
            // which only touch, or miss by less than the tolerance, still report an intersection.
            LineSegment lineTemp = line.Copy();
            Point p1 = lineTemp.StartPoint.Copy();
            Point p2 = lineTemp.EndPoint.Copy();

            Vector v1 = p1.VectorTo(p2);
            v1.Normalize();
            v1.ScaleBy(Constants.GEOMETRY_TOL);
            p2.TranslateBy(v1);

            lineTemp.EndPoint = p2;

            // p2 has already moved, but the direction back to p1 is the same, so the start is
            // pushed outward by the same amount.
            Vector v2 = p2.VectorTo(p1);
            v2.Normalize();
            v2.ScaleBy(Constants.GEOMETRY_TOL);
            p1.TranslateBy(v2);

            lineTemp.StartPoint = p1;

            LineSegment nsTemp = nextSegment.Copy();

            Point p3 = nsTemp.StartPoint.Copy();
            Point p4 = nsTemp.EndPoint.Copy();

            Vector v3 = p3.VectorTo(p4);
            v3.Normalize();
            v3.ScaleBy(Constants.GEOMETRY_TOL);
            p4.TranslateBy(v3);

            nsTemp.EndPoint = p4;

            Vector v4 = p4.VectorTo(p3);
            v4.Normalize();
            v4.ScaleBy(Constants.GEOMETRY_TOL);
            p3.TranslateBy(v4);

            nsTemp.StartPoint = p3;

            // Example: a last line (0,0,0)-(10,0,0) and a next line starting at (10,0,0) meet at
            // (10,0,0), which becomes the corner point.
            ObjectsEnumerator iEnum = lineTemp.IntersectWithCurve(nsTemp);

            if (iEnum != null)
            {
                foreach (Point point in iEnum)
                {
                    return point;
                }
            }

            // With no intersection the result is the end of the lengthened line, one tolerance
            // past the original end.
            return lineTemp.EndPoint;
        }

        /// <summary>
        /// Builds Bend objects from path edges and appends them to currentBends, continuing its
        /// numbering and linking each new bend to the last one already in the list; edges that are
        /// neither lines nor arcs are passed over.
        /// </summary>
        public static void EvaluatePathGeometryEdges(ref System.Collections.IEnumerator edgEnumerator, ref List<Bend> currentBends)
        {
            List<LineSegment> _lineSegments = new List<LineSegment>();

            while (edgEnumerator.MoveNext())
            {
                Edge edge = edgEnumerator.Current as Edge;

                if (edge.Geometry is LineSegment)
                {
                    _lineSegments.Add(edge.Geometry as LineSegment);
                    continue;
                }
                else if (edge.Geometry is Arc3d)
                {
                    // The arc is assigned through the property so that angle and radius are filled
                    // at creation.
                    Bend bend = new Bend(currentBends.Count + 1) { Arc3DSegment = edge.Geometry as Arc3d };

                    //add line segments to that bend
                    bend.LineSegments.AddRange(_lineSegments);

                    if (currentBends.Count > 0)
                        bend._prevBend = currentBends[currentBends.Count - 1];

                    //add all to bend list
                    currentBends.Add(bend);

                    // Starts a fresh run so each bend owns only the lines between it and the
                    // previous arc.
                    _lineSegments.Clear();
                }
            }
        }

        private double GetSum()
        {
            // An empty segment list sums to 0.
            return _lineSegments.Sum(getPipeLength);
        }

        private double GetPipeLength(LineSegment lineSeg)
        {
            // Measures the whole curve as the length between its start and end parameters, then
            // scales it by _unitLength.
            CurveEvaluator crvEvaluator = lineSeg.Evaluator;
            double startParam;
            double endParam;
            crvEvaluator.GetParamExtents(out startParam, out endParam);

            double length;
            crvEvaluator.GetLengthAtParam(startParam, endParam, out length);

            return length * _unitLength;
        }
        private double GetPipeLength(Arc3d arc)
        {
            // Same measure for the arc: a quarter circle of radius 10 is about 15.71 long and is
            // returned as 1.571.
            CurveEvaluator crvEvaluator = arc.Evaluator;
            double startParam;
            double endParam;
            crvEvaluator.GetParamExtents(out startParam, out endParam);

            double length;
            crvEvaluator.GetLengthAtParam(startParam, endParam, out length);

            return length * _unitLength;
        }

        private double GetRotation()
        {
            if (_arc3d != null)
            {
                UnitVector uv = _arc3d.Normal;
                // Absolute rotation is the angle from the Z axis to the arc normal. Relative
                // rotation is the absolute difference from the previous bend's absolute rotation,
                // taken from its arc normal. Id 0 with relative rotation always returns pi/2.
                _rotate = _utemp.AngleTo(uv);

                // Example: this normal at 1.2 rad from Z and the previous one at 1.5 give |1.2 -
                // 1.5| = 0.3; with no previous bend the absolute 1.2 is kept.
                if(_rotationIsRelative && _prevBend != null)
                {
                    _rotate = Math.Abs(_rotate - _utemp.AngleTo(_prevBend._arc3d.Normal));
                }
            }

            //straight line firxed for first
            if (_id == 0 && _rotationIsRelative)
                return Math.PI / 2;

            return _rotate;
        }

        private void fillAngleRadiusValues()
        {
            if (_arc3d != null)
            {
                double[] inCenter = new double[3];
                double[] inMajorAxis = new double[3];
                double[] inNormal = new double[3];

                double dRadius;
                double dMinorRadius;

                double dSweept;

                // Only the sweep and the major radius are kept; center, axis, normal and minor
                // radius are read and dropped.
                _arc3d.GetArcData(ref inCenter, ref inMajorAxis, ref inNormal, out dRadius, out dMinorRadius, out dSweept);

                _angle = dSweept;
                _radius = dRadius * _unitLength;
            }
        }

        /// <summary>
        /// Forwards to the LineSegment overload; GetSum hands this method to Sum.
        /// </summary>
        private double getPipeLength(LineSegment lineSeg)
        {
            return GetPipeLength(lineSeg);
        }
    }
}
