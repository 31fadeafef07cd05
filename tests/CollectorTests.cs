/*
 * Tests the pipe collectors and the Bend geometry by building small Inventor-style documents in
 * memory from lines, 90° arcs and two-circle profiles, then checking the pipes, bends, lengths and
 * true-path points that come out. Each test builds its own geometry, and the constructor sets the
 * shared application before any Bend is made.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using MELDERIA.TubePipe;
using MELDERIA.TubePipe.Collectors;
using MELDERIA.TubePipe.Models;
using Xunit;

public class CollectorTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets a fresh application.
    /// </summary>
    public CollectorTests()
    {
        // Bend reads the application to create its reference axis.
        AddInServer.inventorApplication = new Application();
    }

    private static Edge Line(double x1, double y1, double x2, double y2) =>
        new Edge(new LineSegment(new Point(x1, y1, 0), new Point(x2, y2, 0)));

    /// <summary>
    /// The arc starts at the centre plus 2·(0,−1,0) = (10,0,0), where Line(0,0,10,0) ends; with a Z
    /// normal, a quarter turn ends it at (12,2,0), where Line(12,2,12,12) begins.
    /// </summary>
    private static Edge Arc(UnitVector normal) =>
        new Edge(new Arc3d(new Point(10, 2, 0), normal, new UnitVector(0, -1, 0), 2, Math.PI / 2));

    /// <summary>
    /// A tube: a line, a 90° arc of radius 2 and a line, swept with two concentric circles centred
    /// on the path's start.
    /// </summary>
    private static SweepFeature TubeSweep()
    {
        PlanarSketch sketch = new PlanarSketch(new Point(0, 0, 0), new UnitVector(0, 1, 0), new UnitVector(0, 0, 1));
        Profile profile = new Profile(sketch, new Wire(new Edge(new Circle(new Point2d(0, 0), 1))),
            new Wire(new Edge(new Circle(new Point2d(0, 0), 0.8))));
        return new SweepFeature(profile, new Path(new Wire(Line(0, 0, 10, 0), Arc(new UnitVector(0, 0, 1)), Line(12, 2, 12, 12))));
    }

    /// <summary>
    /// Only documents carrying this interest are picked up by the assembly collector, as the
    /// walk-order test shows.
    /// </summary>
    private static T Ebom<T>(T document) where T : Document
    {
        document.DocumentInterests.Add("InterestedInEBOMCreation");
        return document;
    }

    /// <summary>
    /// Rounding to 9 places lets exact sequence equality ignore floating-point noise from the
    /// trigonometry.
    /// </summary>
    private static IEnumerable<double> Rounded(params double[] values) => values.Select(value => Math.Round(value, 9));

    private static void AssertPoints(List<Point> points, params double[] coordinates)
    {
        // Points are flattened to x, y, z triples so the expected coordinates can be listed
        // inline.
        Assert.Equal(Rounded(coordinates), Rounded(points.SelectMany(point => new[] { point.X, point.Y, point.Z }).ToArray()));
    }

    [Fact]
    public void PartSweepCollector_GivesThePipeItsBendsCutLengthAndTruePath()
    {
        Pipe pipe = Assert.Single(new PartSweepCollector().Collect(new PartDocument("Tube.ipt", TubeSweep()), null));

        Assert.Equal("Tube.ipt", pipe.Name);
        // The line after the last arc joins no bend.
        Bend bend = Assert.Single(pipe.Bends);
        Assert.Equal("1", bend.BendId);
        // The values are the geometry scaled by 0.1: the 10-long line gives 1.0, and radius 2
        // gives 0.2.
        Assert.Equal(1.0, bend.FeedLength, 9);
        Assert.Equal(Math.PI / 2, bend.BendAngle, 9);
        Assert.Equal(0.2, bend.BendRadius, 9);
        // Cut length is feed plus arc: 1.0 + 0.1·(2·π/2); the trailing 10-long line adds nothing
        // to the pipe total either.
        Assert.Equal(1.0 + 0.1 * Math.PI, bend.CutLength, 9);
        Assert.Equal(1.0 + 0.1 * Math.PI, pipe.CutLength, 9);
        // The true path keeps unscaled coordinates and replaces the arc with the corner where the
        // two lines meet, (12,0,0).
        AssertPoints(pipe.TruePath, 0, 0, 0, 12, 0, 0, 12, 12, 0);
    }

    [Fact]
    public void AssemblyPipeRunCollector_TakesEbomTubesInWalkOrder()
    {
        AssemblyDocument assembly = new AssemblyDocument("Top.iam",
            new ComponentOccurrence("Top:1", Ebom(new PartDocument("Top.ipt", TubeSweep())).ComponentDefinition),
            new ComponentOccurrence("Plain:1", new PartDocument("Plain.ipt", TubeSweep()).ComponentDefinition),
            new ComponentOccurrence("Double:1", Ebom(new PartDocument("Double.ipt", TubeSweep(), TubeSweep())).ComponentDefinition),
            new ComponentOccurrence("Other:1", new AssemblyDocument("Other.iam",
                new ComponentOccurrence("OtherTube:1", Ebom(new PartDocument("OtherTube.ipt", TubeSweep())).ComponentDefinition)).ComponentDefinition),
            new ComponentOccurrence("Frame:1", Ebom(new AssemblyDocument("Frame.iam",
                new ComponentOccurrence("Tube:1", Ebom(new PartDocument("Tube.ipt", TubeSweep())).ComponentDefinition))).ComponentDefinition));

        List<Pipe> pipes = new AssemblyPipeRunCollector().Collect(assembly, null);

        // Plain:1 lacks the interest, Double:1 holds two sweeps, and the tube under Other:1 sits
        // below an unmarked assembly, so all three are skipped; the nested tube is named through
        // its parent, and ids follow walk order.
        Assert.Equal(new[] { "Top:1", "Frame:1 - Tube:1" }, pipes.Select(pipe => pipe.Name));
        Assert.Equal(new[] { 1, 2 }, pipes.Select(pipe => pipe.Id));
    }

    [Fact]
    public void Bends_RotateFromTheZAxis_OrRelativeToThePreviousBend()
    {
        IEnumerator edges = new Edges(Line(0, 0, 10, 0), Arc(new UnitVector(0, 1, 1)), Line(0, 0, 10, 0),
            Arc(new UnitVector(1, 0, 0)), Line(0, 0, 10, 0), Arc(new UnitVector(0, 0, 1)), Line(0, 0, 10, 0)).GetEnumerator();
        List<Bend> bends = new List<Bend>();
        Bend.EvaluatePathGeometryEdges(ref edges, ref bends);

        Assert.Equal(new[] { "1", "2", "3" }, bends.Select(bend => bend.BendId));
        // Each bend is relative to the previous bend's absolute rotation.
        Assert.Equal(Rounded(Math.PI / 4, Math.PI / 4, Math.PI / 2), Rounded(bends.Select(bend => bend.Rotation).ToArray()));
        // Rotation is read again after the flag changes, so its value depends on
        // RotationIsRelative at read time.
        bends.ForEach(bend => bend.RotationIsRelative = false);
        Assert.Equal(Rounded(Math.PI / 4, Math.PI / 2, 0), Rounded(bends.Select(bend => bend.Rotation).ToArray()));
    }

    [Fact]
    public void IncludeBendInFeedLength_AddsTheArc()
    {
        Bend bend = new PartSweepCollector().Collect(new PartDocument("Tube.ipt", TubeSweep()), null)[0].Bends[0];

        bend.IncludeBendInFeedLength = true;

        // The flag is set after collection, so the arc's 0.1π is added when FeedLength is read.
        Assert.Equal(1.0 + 0.1 * Math.PI, bend.FeedLength, 9);
    }

    [Fact]
    public void TruePath_GetsNoPointFromConsecutiveArcs_AndRejectsOtherCurves()
    {
        object first = Line(0, 0, 10, 0).Geometry;
        object arc = Arc(new UnitVector(0, 0, 1)).Geometry;

        // With two arcs in a row, the middle point is (10,0,0), the first line's end, rather than
        // the (12,0,0) corner a single arc gives.
        AssertPoints(Bend.GetTruePathData(new[] { first, arc, arc, Line(12, 2, 12, 12).Geometry }.GetEnumerator()), 0, 0, 0, 10, 0, 0, 12, 12, 0);
        // A 2D circle is neither a line nor an arc, and the call must throw.
        Assert.Throws<ApplicationException>(() => Bend.GetTruePathData(new[] { first, new Circle(new Point2d(0, 0), 1) }.GetEnumerator()));
    }
}
