/*
 * Base for collectors that turn a document, plus an optional feature, into a list of pipes.
 */
using MELDERIA.TubePipe.Models;
using System.Collections.Generic;
using Inventor;

namespace MELDERIA.TubePipe.Collectors
{
    public abstract class Collector
    {
        public abstract List<Pipe> Collect(Document document, object feature);
        protected Collector(){}
    }
}
