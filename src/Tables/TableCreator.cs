using Inventor;
using MELDERIA.TubePipe;
using MELDERIA.TubePipe.Models;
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
    }
}
