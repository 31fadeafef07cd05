using Inventor;
using MELDERIA.TubePipe;
using MELDERIA.TubePipe.Models;
using System;
using System.Collections.Generic;


namespace MELDERIA.TubePipe.Tables
{
    /// <summary>
    /// Common entry point. Each creator builds one kind of table from the pipes and reports failure
    /// through errorMessage.
    /// </summary>
    public abstract class TableCreator
    {
        public abstract bool Export(List<Pipe> pipes, out string errorMessage, DrawingDocument document, bool UseZeroCoords = false);

        /// <summary>
        /// Returns what createOrUpdateTable returns, with an empty errorMessage. An exception's
        /// message goes into errorMessage instead, and the result is false.
        /// </summary>
        protected static bool Export(Func<bool> createOrUpdateTable, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                return createOrUpdateTable();
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }
    }
}
