/*
 * Collects pipes from a part document: every sweep feature of every component definition becomes
 * one pipe named after the document. CalculateTruePath is also called by the assembly collector.
 * It samples the sweep's true path through the profile centroid, converted from sketch coordinates
 * into model space.
 */
using MELDERIA.TubePipe.Models;
using System.Collections.Generic;
using Inventor;
using MELDERIA.TubePipe.Utils;

namespace MELDERIA.TubePipe.Collectors
{
    public class PartSweepCollector : Collector
    {
        /// <summary>
        /// The feature argument is ignored; the document is always scanned in full.
        /// </summary>
        public override List<Pipe> Collect(Document document, object feature)
        {
            return CollectAuto(document);
        }

        public List<Pipe> CollectAuto(Document document)
        {
            List<Pipe> pipes = new List<Pipe>();

            // A document that is not a part gives an empty list.
            if (document as PartDocument != null)
            {
                foreach (PartComponentDefinition def in (document as PartDocument).ComponentDefinitions)
                {
                    foreach(SweepFeature sweep in def.Features.SweepFeatures)
                    {
                        Pipe pipe = new Pipe(SweepParser.SweepData(sweep, out Profile _), sweep, document)
                        {
                            Id = 1,
                            TruePath = CalculateTruePath(sweep, document as PartDocument),
                            Name = document.DisplayName,
                        };

                        pipes.Add(pipe);
                    }
                }
            }

            return pipes;
        }

        public static List<Inventor.Point> CalculateTruePath(SweepFeature sweep, PartDocument document)
        {
            // A null sweep or document gives an empty path instead of throwing.
            if (sweep == null || document == null)
            {
                return new List<Inventor.Point>();
            }

            // The profile's area centroid is the point the true path is traced through.
            Inventor.Point point = GetProfileCentroid(sweep.Profile);
            return Bend.GetTruePathData((document.ComponentDefinition.Features.SweepFeatures.GetTruePath(sweep.Path, point) as Inventor.ObjectsEnumerator).GetEnumerator());
        }

        private static Point GetProfileCentroid(Profile profile)
        {
            Point2d point2d = profile.RegionProperties.Centroid as Point2d;
            return (profile.Parent as PlanarSketch).SketchToModelSpace(point2d);
        }
    }

}
