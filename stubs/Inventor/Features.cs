// Stand-in for the part of Autodesk Inventor's API that the add-in calls: the edges, sketches and
// sweep features of a part, built by the host's side and read by the add-in.
using System.Collections.Generic;
using System.Linq;

namespace Inventor
{
    public class Edge
    {
        public Edge(object geometry)
        {
            Geometry = geometry;
        }

        public object Geometry { get; }

        public CurveEntityTypeEnum GeometryType
        {
            get
            {
                if (Geometry is LineSegment)
                    return CurveEntityTypeEnum.kLineSegmentCurve;
                if (Geometry is Arc3d)
                    return CurveEntityTypeEnum.kCircularArcCurve;
                if (Geometry is Circle)
                    return CurveEntityTypeEnum.kCircleCurve;
                return CurveEntityTypeEnum.kUnknownCurve;
            }
        }
    }

    public class Edges : IndexedCollection<Edge>
    {
        public Edges(params Edge[] edges) : base(edges)
        {
        }
    }

    public class Wire
    {
        public Wire(params Edge[] edges)
        {
            Edges = new Edges(edges);
        }

        public Edges Edges { get; }
    }

    public class Wires : IndexedCollection<Wire>
    {
        public Wires(params Wire[] wires) : base(wires)
        {
        }

        /// <summary>
        /// The geometry of every edge, wire by wire.
        /// </summary>
        internal IEnumerable<object> Curves => this.Cast<Wire>().SelectMany(wire => wire.Edges.Cast<Edge>()).Select(edge => edge.Geometry);
    }

    public class Path
    {
        public Path(params Wire[] wires)
        {
            Wires = new Wires(wires);
        }

        public Wires Wires { get; }
    }

    /// <summary>
    /// A sketch plane: an origin in model space and the model directions of the sketch's X and Y.
    /// </summary>
    public class PlanarSketch
    {
        private readonly Point origin;
        private readonly UnitVector xAxis;
        private readonly UnitVector yAxis;

        public PlanarSketch(Point origin, UnitVector xAxis, UnitVector yAxis)
        {
            this.origin = origin;
            this.xAxis = xAxis;
            this.yAxis = yAxis;
        }

        public Point SketchToModelSpace(Point2d point) => new Point(
            origin.X + point.X * xAxis.X + point.Y * yAxis.X,
            origin.Y + point.X * xAxis.Y + point.Y * yAxis.Y,
            origin.Z + point.X * xAxis.Z + point.Y * yAxis.Z);
    }

    public class Profile
    {
        public Profile(PlanarSketch parent, params Wire[] wires)
        {
            Parent = parent;
            Wires = new Wires(wires);
        }

        public PlanarSketch Parent { get; }

        public Wires Wires { get; }

        public RegionProperties RegionProperties => new RegionProperties(this);
    }

    public class RegionProperties
    {
        internal RegionProperties(Profile profile)
        {
            Circle[] circles = profile.Wires.Curves.OfType<Circle>().ToArray();
            Centroid = new Point2d(circles.Average(circle => circle.Center.X), circles.Average(circle => circle.Center.Y));
        }

        /// <summary>
        /// The centre of the profile's circles, in sketch coordinates.
        /// </summary>
        public Point2d Centroid { get; }
    }

    public class SweepFeature
    {
        public SweepFeature(Profile profile, Path path)
        {
            Profile = profile;
            Path = path;
        }

        public Profile Profile { get; }

        public Path Path { get; }
    }

    public class SweepFeatures : IndexedCollection<SweepFeature>
    {
        public SweepFeatures(params SweepFeature[] sweeps) : base(sweeps)
        {
        }

        /// <summary>
        /// The curves that the point follows along the path. Only a profile centred on the path is
        /// supported, the tube case: the point then follows the path's own curves.
        /// </summary>
        public ObjectsEnumerator GetTruePath(Path path, Point point) => new ObjectsEnumerator(path.Wires.Curves.ToArray());
    }

    public class PartFeatures
    {
        internal PartFeatures(SweepFeatures sweepFeatures)
        {
            SweepFeatures = sweepFeatures;
        }

        public SweepFeatures SweepFeatures { get; }
    }
}
