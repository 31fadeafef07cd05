/*
 * Builds the standard bend table on the drawing's active sheet, with one row per bend giving its
 * id, feed length, rotation, angle and radius. Export passes CreateOrUpdateTable to the base
 * class, which turns exceptions into an error message. CreateOrUpdateTable asks
 * TableUtilities.SelectPipe which pipes to show, then either places a new table or replaces the
 * one already found by title. Column titles and widths are read from ImageSerializer and
 * TemplateFactory once, in the static constructor.
 */
using Inventor;
using MELDERIA.TubePipe;
using MELDERIA.TubePipe.Models;
using MELDERIA.TubePipe.Utils;
using System;
using System.Collections.Generic;


namespace MELDERIA.TubePipe.Tables
{
    public partial class StandardTableCreator : TableCreator
    {
        private const string TableTitle = "Bend Forming Data Table (Standard)";
        private const int HeaderRows = 1;
        private const int FirstDataRow = 1;
        /// <summary>
        /// Field initializers run before the static constructor body, so this array, sized from
        /// ImageSerializer, already exists when CopyTo fills it.
        /// </summary>
        private static readonly double[] ColumnWidths = new double[ImageSerializer.GetInt32(292)];
        private static string[] ColumnTitles;

        private bool CreateOrUpdateTable(List<Pipe> pipes, DrawingDocument document)
        {
            // A missing active sheet stops the export with an exception whose text becomes the
            // error message.
            Sheet sheet = document.ActiveSheet ?? throw new ApplicationException(TemplateFactory.GetString(1546));
            CustomTable table = TableUtilities.LocateTable(sheet, TemplateFactory.GetString(1601));
            if (table != null)
                UpdateTable(document, table, TableUtilities.SelectPipe(pipes, ImageSerializer.GetInt32(260) != 0));
            else
                CreateTable(document, TableUtilities.SelectPipe(pipes, ImageSerializer.GetInt32(264) != 0));

            // Success means a matching table exists afterwards, so an empty pipe selection yields
            // false when no table existed, and true when an old one was left in place.
            return TableUtilities.LocateTable(sheet, TemplateFactory.GetString(1601)) != null;
        }

        private static void CreateTable(DrawingDocument document, List<Pipe> pipes)
        {
            if (pipes == null || pipes.Count == 0)
                return;

            Sheet activeSheet = document.ActiveSheet;
            // These stored coordinates are fallbacks: with a border the table goes to the border's
            // top-left corner (minimum X, maximum Y); without one only y is replaced, by the sheet
            // height.
            double x = ImageSerializer.GetDouble(268);
            double y = ImageSerializer.GetDouble(276);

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

            // CustomTables.Add takes the flat cell array as rows times columns, so the cell count
            // must divide into rowCount rows: if rowCount comes to 3, the 18 cells of three
            // six-cell rows give 18 / 6 = 3.
            if (rows != dataRows.Count / StandardTableCreator.ColumnTitles.Length)
                throw new ApplicationException(TemplateFactory.GetString(1670));

            activeSheet.CustomTables.Add(TemplateFactory.GetString(1601), point, StandardTableCreator.ColumnTitles.Length, rows, ref StandardTableCreator.ColumnTitles,
                dataRows.ToArray(), StandardTableCreator.ColumnWidths, Type.Missing, Type.Missing);
        }

        private static void UpdateTable(DrawingDocument document, CustomTable table, List<Pipe> pipes)
        {
            if (pipes == null || pipes.Count == 0)
                return;

            Sheet activeSheet = document.ActiveSheet;
            // The old table's position is reused so the new table lands in the same place.
            Point2d point = table.Position;

            List<string> dataRows = BuildCells(pipes, out int rows);
            if (rows != dataRows.Count / StandardTableCreator.ColumnTitles.Length)
                throw new ApplicationException(TemplateFactory.GetString(1670));

            // Deleting only after the cell check means a failed check leaves the old table on the
            // sheet.
            table.Delete();

            activeSheet.CustomTables.Add(TemplateFactory.GetString(1601),
                point, StandardTableCreator.ColumnTitles.Length, rows, ref StandardTableCreator.ColumnTitles, dataRows.ToArray(), StandardTableCreator.ColumnWidths, Type.Missing, Type.Missing);
        }

        /// <summary>
        /// Flattens pipes into a row-major cell list with one row per bend. The pipe name fills the
        /// first column of the pipe's first bend row, and later bend rows get an empty cell there.
        /// Every row then has six cells: name or blank, id, feed, rotation, angle, radius. A pipe
        /// with no bends has no row, so it adds no name cell either.
        /// </summary>
        private static List<string> BuildCells(List<Pipe> pipes, out int rowCount)
        {
            List<string> cells = new List<string>();
            rowCount = ImageSerializer.GetInt32(284);

            foreach (Pipe pipe in pipes)
            {
                // Declared inside the loop, so each pipe starts from the stored value; the lambda
                // captures this local, so the reset at the first bend carries over to the later
                // bends of the same pipe.
                bool isFirstBend = ImageSerializer.GetInt32(288) != 0;

                rowCount += pipe.Bends.Count;
                if (pipe.Bends.Count > 0)
                    cells.Add(pipe.Name);
                pipe.Bends.ForEach((bend) =>
                {
                    if (isFirstBend)
                    {
                        isFirstBend = ImageSerializer.GetInt32(990) != 0;
                    }
                    else
                    {
                        cells.Add("");
                    }

                    cells.Add(bend.BendId);
                    // Digit counts come from ImageSerializer, and ToString formats with the
                    // current culture.
                    cells.Add(Math.Round(bend.FeedLength, ImageSerializer.GetInt32(994)).ToString());
                    // InDegrees gets the angle and a stored digit count, and the stored suffix
                    // from TemplateFactory is appended to the result.
                    cells.Add(string.Concat(CalculatorUtilities.InDegrees(bend.Rotation,
                      ImageSerializer.GetInt32(998)).ToString(), TemplateFactory.GetString(2313)));
                    cells.Add(string.Concat(CalculatorUtilities.InDegrees(bend.BendAngle,
                      ImageSerializer.GetInt32(1002)).ToString(), TemplateFactory.GetString(2313)));
                    cells.Add(Math.Round(bend.BendRadius, ImageSerializer.GetInt32(1006)).ToString());
                });
            }

            return cells;
        }

        public StandardTableCreator() { }

        /// <summary>
        /// The standard table has no coordinates, so UseZeroCoords is not used.
        /// </summary>
        public override bool Export(List<Pipe> pipes, out string errorMessage, DrawingDocument document, bool UseZeroCoords = false) =>
            Export(() => CreateOrUpdateTable(pipes, document), out errorMessage);

        /// <summary>
        /// ColumnWidths gets the bytes copied by CopyTo, and ColumnTitles is filled at stored
        /// indices; BuildCells relies on ColumnTitles.Length matching the six cells it writes per
        /// row.
        /// </summary>
        static StandardTableCreator()
        {
            ImageSerializer.CopyTo(StandardTableCreator.ColumnWidths, 296);
            StandardTableCreator.ColumnTitles = new string[ImageSerializer.GetInt32(345)];
            StandardTableCreator.ColumnTitles[ImageSerializer.GetInt32(349)] = TemplateFactory.GetString(1739);
            StandardTableCreator.ColumnTitles[ImageSerializer.GetInt32(353)] = TemplateFactory.GetString(1744);
            StandardTableCreator.ColumnTitles[ImageSerializer.GetInt32(357)] = TemplateFactory.GetString(1761);
            StandardTableCreator.ColumnTitles[ImageSerializer.GetInt32(361)] = TemplateFactory.GetString(1794);
            StandardTableCreator.ColumnTitles[ImageSerializer.GetInt32(365)] = TemplateFactory.GetString(1811);
            StandardTableCreator.ColumnTitles[ImageSerializer.GetInt32(369)] = TemplateFactory.GetString(1832);
        }
    }
}
