/*
 * Reads a sweep feature's profile and path and turns the path's edges into a list of Bend objects.
 * SweepData first checks the profile, then requires a path of exactly one wire with at least one
 * edge, and passes an enumerator over those edges to Bend.EvaluatePathGeometryEdges, which fills
 * the list. Any exception, including those thrown by the checks, is shown in a message box and the
 * method returns null, while the out profile keeps whatever was assigned before the failure.
 */
using System; 
using System.Collections; 
using System.Collections.Generic; 
using Inventor; 
using MELDERIA.TubePipe.Models;
using Edge = Inventor.Edge; 
using MessageBox = System.Windows.Forms.MessageBox;

namespace MELDERIA.TubePipe.Utils
{
    public static class SweepParser
    {
        public static List<Bend> SweepData(SweepFeature sweep, out Profile profile)
        {
            List<Bend> bends = new List<Bend>();
            profile = null;
            try
            {
                Path path = sweep.Path;
                // The profile is assigned before validation, so a caller whose result is null may
                // still receive the profile.
                profile = sweep.Profile;
                ValidateProfile(profile);
                Wires wires = path.Wires;
                if (wires.Count != 1)
                {
                    throw new ApplicationException(TemplateFactory.GetString(1032));
                }

                Edges edges = wires[1].Edges;
                if (edges.Count == 0)
                {
                    throw new ApplicationException(TemplateFactory.GetString(1155));
                }

                IEnumerator edgeEnumerator = edges.GetEnumerator();
                Bend.EvaluatePathGeometryEdges(ref edgeEnumerator, ref bends);
                return bends;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Requires every edge of every profile wire to be a circle and the number of distinct
        /// radii to be two or three; for example, concentric circles of radius 10 and 12 give a
        /// count of 2 and pass, while a single circle gives 1 and throws.
        /// </summary>
        private static void ValidateProfile(Profile profile)
        {
            if (profile == null)
            {
                throw new ApplicationException(TemplateFactory.GetString(1238));
            }

            Dictionary<double, Circle> dictionary = new Dictionary<double, Circle>();
            IEnumerator enumerator = profile.Wires.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    var enumerator2 = ((Wire)enumerator.Current).Edges.GetEnumerator();
                    try
                    {
                        while (enumerator2.MoveNext())
                        {
                            Edge edge = (Edge)enumerator2.Current;
                            if (edge.GeometryType != CurveEntityTypeEnum.kCircleCurve)
                            {
                                throw new ApplicationException(TemplateFactory.GetString(1273));
                            }

                            Circle circle = edge.Geometry as Circle;
                            if (circle != null)
                            {
                                // Keyed by radius, so circles of equal radius collapse into one
                                // entry and the count measures distinct radii, compared exactly as
                                // doubles.
                                dictionary[circle.Radius] = circle;
                            }
                        }
                    }
                    finally
                    {
                        // Both enumerators are disposed in finally blocks when they implement
                        // IDisposable, as a foreach loop would do.
                        IDisposable disposable = enumerator2 as IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                }
            }
            finally
            {
                if (enumerator is IDisposable disposable2)
                {
                    disposable2.Dispose();
                }
            }

            if (dictionary.Count < 2 || dictionary.Count > 3)
            {
                throw new ApplicationException(TemplateFactory.GetString(1388));
            }
        }
    }
}
