/*
 * Builds the XYZ table: for each selected pipe, a name row followed by one row per point of
 * TruePath giving its index, X, Y, Z and a rotation cell. Coordinates are rounded and scaled, and
 * with useZeroCoords they are given relative to the pipe's point at index 0. CreateOrUpdateTable
 * stores that flag in a static field before BuildCells reads it, then creates a table or replaces
 * the existing one found by title, as the standard table does. Column data comes from
 * ImageSerializer and TemplateFactory in the static constructor.
 */
using Inventor;
using MELDERIA.TubePipe;
using MELDERIA.TubePipe.Models;
using MELDERIA.TubePipe.Utils;
using System;
using System.Collections.Generic;


namespace MELDERIA.TubePipe.Tables
{
    public partial class XYZTableCreator : TableCreator
    {
        private const string TableTitle = "Bend Forming Data Table (XYZ)";
        private const int HeaderRows = 1;
        private static readonly double[] ColumnWidths = new double[ImageSerializer.GetInt32(485)];
        private static string[] ColumnTitles;
        private const int MinimumRows = 3;
        private const double CoordinateScale = 10.0;
        /// <summary>
        /// Shared by all calls; each CreateOrUpdateTable call overwrites it before any cells are
        /// built, and the static constructor gives it a stored starting value.
        /// </summary>
        private static bool useZeroCoordinates;

        private static bool CreateOrUpdateTable(string title, List<Pipe> pipes, DrawingDocument document, bool useZeroCoords)
        {
            Sheet activeSheet = document.ActiveSheet;
            XYZTableCreator.useZeroCoordinates = useZeroCoords;

            if (activeSheet == null)
                throw new ApplicationException(TemplateFactory.GetString(1546));

            // A table found by title means update and none means create; each branch passes
            // SelectPipe its own flag read from ImageSerializer.
            CustomTable customTable = TableUtilities.LocateTable(activeSheet, TemplateFactory.GetString(1865));
            if (customTable != null)
                UpdateTable(document, customTable, TableUtilities.SelectPipe(pipes, ImageSerializer.GetInt32(381) != 0), title);
            else
                CreateTable(document, TableUtilities.SelectPipe(pipes, ImageSerializer.GetInt32(385) != 0), title);

            // The same success rule as the standard table: true only if a matching table is on the
            // sheet afterwards.
            return TableUtilities.LocateTable(activeSheet, TemplateFactory.GetString(1865)) != null;
        }

        private static void CreateTable(DrawingDocument document, List<Pipe> pipes, string title)
        {
            if (pipes == null || pipes.Count == 0)
                return;

            Sheet activeSheet = document.ActiveSheet;
            // A fallback position, replaced by the border's top-left corner, or only in y by the
            // sheet height when there is no border.
            double x = ImageSerializer.GetDouble(389);
            double y = ImageSerializer.GetDouble(397);

            if (document.ActiveSheet.Border != null)
            {
                x = document.ActiveSheet.Border.RangeBox.MinPoint.X;
                y = document.ActiveSheet.Border.RangeBox.MaxPoint.Y;
            }
            else
            {
                y = document.ActiveSheet.Height;
            }

            Point2d point = AddInServer.inventorApplication.TransientGeometry.CreatePoint2d(x, y);
            List<string> dataRows = BuildCells(pipes, out int rows);

            // The name row and each point row must be exactly ColumnTitles.Length cells, or the
            // division does not match rowCount and the table is not placed.
            if (rows != dataRows.Count / XYZTableCreator.ColumnTitles.Length)
                throw new ApplicationException(TemplateFactory.GetString(1670));

            activeSheet.CustomTables.Add(TemplateFactory.GetString(1865),
                point, XYZTableCreator.ColumnTitles.Length, rows, ref XYZTableCreator.ColumnTitles, dataRows.ToArray(), XYZTableCreator.ColumnWidths, Type.Missing, Type.Missing);
        }

        private static List<string> BuildCells(List<Pipe> pipes, out int rowCount)
        {
            rowCount = ImageSerializer.GetInt32(405);
            List<string> cells = new List<string>();

            foreach (Pipe pipe in pipes)
            {
                AddPipeNameRow(ref cells, pipe);
                // Each pipe adds its point rows plus a stored extra count; together with the name
                // row added above, this must equal the rows the pipe actually writes.
                rowCount += pipe.TruePath.Count + ImageSerializer.GetInt32(409);

                // Set only when i is 0 and reset to null for each pipe, so the relative branch
                // needs the loop to reach index 0 before any other index of the pipe.
                List<double> origin = null;
                for (int i = ImageSerializer.GetInt32(413); i < pipe.TruePath.Count; i += ImageSerializer.GetInt32(433))
                {
                    cells.Add(i.ToString());

                    if (XYZTableCreator.useZeroCoordinates)
                    {
                        // Example: if point 0 scales to (12.5, 0, 4) and a later point to (52.5,
                        // 10, 4), the later row shows 40, 10 and 0.
                        if (i == 0)
                            origin = GetCoordinates(pipe.TruePath[i]);
                        AddCoordinates(ref cells, pipe.TruePath[i], origin);
                    }
                    else
                    {
                        AddCoordinates(ref cells, pipe.TruePath[i]);
                    }

                    // Points below a stored index and the last point get a fixed text instead of a
                    // rotation; the others show the rotation of the bend at an index shifted back
                    // by a stored amount, so Bends must hold an entry for every such inner point.
                    if (i < ImageSerializer.GetInt32(417) || i == pipe.TruePath.Count - ImageSerializer.GetInt32(421))
                        cells.Add(TemplateFactory.GetString(1924));
                    else
                        cells.Add(string.Format(TemplateFactory.GetString(1927), CalculatorUtilities.InDegrees(pipe.Bends[i - ImageSerializer.GetInt32(425)].Rotation, ImageSerializer.GetInt32(429))));
                }
            }

            return cells;
        }

        private static void AddPipeNameRow(ref List<string> cells, Pipe pipe)
        {
            cells.Add(pipe.Name);
            // Pads the name row with blank cells so that, with the name, it spans the full column
            // count.
            for (int i = ImageSerializer.GetInt32(437); i < XYZTableCreator.ColumnTitles.Length - ImageSerializer.GetInt32(445); i +=
              ImageSerializer.GetInt32(441))
                cells.Add("");
        }

        /// <summary>
        /// Keeps the old position and checks the cells before deleting, then recreates the table at
        /// that point.
        /// </summary>
        private static void UpdateTable(DrawingDocument document, CustomTable table, List<Pipe> pipes, string title)
        {
            if (pipes == null || pipes.Count == 0)
                return;

            Sheet activeSheet = document.ActiveSheet;
            Point2d point = table.Position;

            List<string> dataRows = BuildCells(pipes, out int rows);
            if (rows != dataRows.Count / XYZTableCreator.ColumnTitles.Length)
                throw new ApplicationException(TemplateFactory.GetString(1670));

            table.Delete();

            activeSheet.CustomTables.Add(TemplateFactory.GetString(1865),
                point, XYZTableCreator.ColumnTitles.Length, rows, ref XYZTableCreator.ColumnTitles, dataRows.ToArray(), XYZTableCreator.ColumnWidths, Type.Missing, Type.Missing);
        }

        /// <summary>
        /// Returns X, Y and Z in that order, which the origin indices read in AddCoordinates depend
        /// on.
        /// </summary>
        private static List<double> GetCoordinates(Point point) => new()
        {
            RoundAndScale(point.X),
            RoundAndScale(point.Y),
            RoundAndScale(point.Z)
        };

        private static void AddCoordinates(ref List<string> cells, Point point)
        {
            cells.Add(FormatCoordinate(point.X));
            cells.Add(FormatCoordinate(point.Y));
            cells.Add(FormatCoordinate(point.Z));
        }

        /// <summary>
        /// Subtracts the origin only after both the point and the origin are rounded and scaled the
        /// same way, then applies the same text replacement as FormatCoordinate.
        /// </summary>
        private static void AddCoordinates(ref List<string> cells, Point point, List<double> origin)
        {
            double x = RoundAndScale(point.X);
            double y = RoundAndScale(point.Y);
            double z = RoundAndScale(point.Z);
            cells.Add((x - origin[ImageSerializer.GetInt32(449)]).ToString().Replace(TemplateFactory.GetString(1936),
              TemplateFactory.GetString(1939)));
            cells.Add((y - origin[ImageSerializer.GetInt32(453)]).ToString().Replace(TemplateFactory.GetString(1936), TemplateFactory.GetString(1939)));
            cells.Add((z - origin[ImageSerializer.GetInt32(457)]).ToString().Replace(TemplateFactory.GetString(1936), TemplateFactory.GetString(1939)));
        }

        private static string FormatCoordinate(double value)
        {
            // Rounds before scaling, with digits and factor read from ImageSerializer at offsets
            // separate from those RoundAndScale uses.
            return (Math.Round(value, ImageSerializer.GetInt32(461)) * ImageSerializer.GetDouble(465)).ToString().Replace(TemplateFactory.GetString(1936), TemplateFactory.GetString(1939));
        }

        public XYZTableCreator()
        {
        }

        public override bool Export(List<Pipe> pipes, out string errorMessage, DrawingDocument document, bool UseZeroCoords = false) =>
            Export(() => CreateOrUpdateTable(TableTitle, pipes, document, UseZeroCoords), out errorMessage);

        /// <summary>
        /// Example: with 1 digit and a factor of 100, 1.26 rounds to 1.3 and becomes 130.
        /// </summary>
        private static double RoundAndScale(double value) => Math.Round(value, ImageSerializer.GetInt32(473)) * ImageSerializer.GetDouble(477);

        /// <summary>
        /// Fills widths and titles as the standard creator does; ColumnTitles.Length sets how many
        /// cells each row from BuildCells and AddPipeNameRow must have.
        /// </summary>
        static XYZTableCreator()
        {
            ImageSerializer.CopyTo(XYZTableCreator.ColumnWidths, 489);
            XYZTableCreator.ColumnTitles = new string[ImageSerializer.GetInt32(530)];
            XYZTableCreator.ColumnTitles[ImageSerializer.GetInt32(534)] = TemplateFactory.GetString(1739);
            XYZTableCreator.ColumnTitles[ImageSerializer.GetInt32(538)] = TemplateFactory.GetString(1942);
            XYZTableCreator.ColumnTitles[ImageSerializer.GetInt32(542)] = TemplateFactory.GetString(1945);
            XYZTableCreator.ColumnTitles[ImageSerializer.GetInt32(546)] = TemplateFactory.GetString(1948);
            XYZTableCreator.ColumnTitles[ImageSerializer.GetInt32(550)] = TemplateFactory.GetString(1794);
            XYZTableCreator.useZeroCoordinates = ImageSerializer.GetInt32(554) != 0;
        }
    }
}
