/*
 * Helpers for the table creators: finding a table on a sheet by title, and choosing which pipes to
 * show, with that choice remembered as a property on the active document.
 */
using Inventor;
using Newtonsoft.Json;
using MELDERIA.TubePipe.Models;
using MELDERIA.TubePipe.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace MELDERIA.TubePipe.Utils
{
    public static class TableUtilities
    {
        private const string PipeSelectionPropertyName = "CCPipeTableSelection";
        private const string UserDefinedPropertiesId = "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}";

        public static bool CheckForFenlatraPipeTable()
        {
            // A case-insensitive check for the selection property in the property set named by
            // TemplateFactory.
            return ((Document)AddInServer.inventorApplication.ActiveDocument).PropertySets[TemplateFactory.GetString(1425)].Cast<Property>().Any((property) => property.Name.ToLower() == TemplateFactory.GetString(1502).ToLower());
        }

        /// <summary>
        /// With update set and a non-empty stored selection, the dialog is skipped and the stored
        /// names filter pipes; otherwise the dialog's choice is written back to the property, which
        /// is created when absent.
        /// </summary>
        public static List<Pipe> SelectPipe(List<Pipe> pipes, bool update)
        {
            PropertySet properties = ((Document)AddInServer.inventorApplication.ActiveDocument).PropertySets[TemplateFactory.GetString(1425)];
            bool selectionStored;

            if (update)
            {
                foreach (Property property in properties)
                {
                    if (property.Name.ToLower() == TemplateFactory.GetString(1502).ToLower())
                    {
                        if (!string.IsNullOrEmpty(property.Value.ToString()))
                        {
                            List<string> selectedNames = ParsePipeNames((property.Value)?.ToString());
                            // Names match after trimming and lowercasing; the result keeps the
                            // order of pipes, and a name stored twice does not add a pipe twice.
                            return pipes.Where((pipe) => selectedNames.FirstOrDefault((name) => name.ToLower().Trim() == pipe.Name.ToLower().Trim()) != null).ToList();
                        }
                    }
                }
            }

            SegmentSelector segmentSelector = new(pipes);
            // Any dialog result other than the stored one returns an empty list and leaves the
            // property as it was.
            if (segmentSelector.ShowDialog() != (ImageSerializer.GetInt32(224) != 0))
                return new List<Pipe>();

            List<Pipe> selectedPipes = segmentSelector.SelectedPipes;
            selectionStored = (byte)ImageSerializer.GetInt32(228) != 0;

            foreach (Property property in properties)
            {
                if (property.Name == TemplateFactory.GetString(1502))
                {
                    selectionStored = (byte)ImageSerializer.GetInt32(232) != 0;
                    property.Value = SerializePipeNames(selectedPipes);
                }
            }

            // The property is added only when the loop above found none to overwrite.
            if (!selectionStored)
                properties.Add(SerializePipeNames(selectedPipes), TemplateFactory.GetString(1502));

            return selectedPipes;
        }

        private static string SerializePipeNames(List<Pipe> pipes)
        {
            StringBuilder stringBuilder = new();
            foreach (Pipe pipe in pipes)
                stringBuilder.Append(pipe.Name + TemplateFactory.GetString(1543));
            return stringBuilder.ToString();
        }

        private static List<string> ParsePipeNames(string value)
        {
            // Splitting must use the same separator that SerializePipeNames writes; the filter
            // compares each piece's emptiness flag (1 or 0) to a stored value, which decides what
            // happens to the empty piece after the trailing separator.
            char[] separators = new char[ImageSerializer.GetInt32(236)];
            separators[ImageSerializer.GetInt32(240)] = (char)ImageSerializer.GetInt32(244);
            return value.Split(separators).Where((name) => (string.IsNullOrEmpty(name) ? 1 : 0) == ImageSerializer.GetInt32(986)).ToList();
        }

        public static CustomTable LocateTable(Sheet activeSheet, string tableName)
        {
            if (activeSheet.CustomTables.Count > ImageSerializer.GetInt32(248))
            {
                // Returns the first table whose title contains tableName anywhere, so a longer
                // title that includes it also matches; the result is null when none does.
                foreach (CustomTable customTable in activeSheet.CustomTables.Cast<CustomTable>().Where((table) => table.Title.Contains(tableName)))
                    return customTable;
            }

            return null;
        }

        public static void SetWindowOnTop(nint handle) { }
    }
}
