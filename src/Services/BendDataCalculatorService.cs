/*
 * Finds the model referenced by a drawing view and hands it to one of two collectors that turn it
 * into a list of Pipe objects. Both the no-document path and the error path give an empty list, so
 * callers see no pipes instead of an exception.
 */
using MELDERIA.TubePipe.Collectors;
using MELDERIA.TubePipe.Models;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Inventor;

namespace MELDERIA.TubePipe.Services
{
    public class BendDataCalculatorService
    {
        public List<Pipe> CollectBendData(DrawingDocument drawingDocument)
        {
            Document document = null;
            // The sheet and view are picked by indices read from ImageSerializer; if either
            // collection is too short or the view references no document, document stays null.
            if (drawingDocument.Sheets.Count > ImageSerializer.GetInt32(558))
            {
                Sheet sheet = drawingDocument.Sheets[ImageSerializer.GetInt32(562)];
                if (sheet.DrawingViews.Count > ImageSerializer.GetInt32(566))
                {
                    DrawingView drawingView = sheet.DrawingViews[ImageSerializer.GetInt32(570)];
                    if (drawingView.ReferencedDocumentDescriptor.ReferencedDocument != null)
                    {
                        document = (Document)drawingView.ReferencedDocumentDescriptor.ReferencedDocument;
                    }
                }
            }

            if (document == null)
                return new List<Pipe>();


            return CollectPipes(document, null);
        }

        private List<Pipe> CollectPipes(Document document, object options)
        {
            try
            {
                Collector collector;
                // A document type equal to the stored enum value uses AssemblyPipeRunCollector,
                // and any other type uses PartSweepCollector; options is always null when called
                // from CollectBendData.
                if (document.DocumentType == (DocumentTypeEnum)ImageSerializer.GetInt32(574))
                    collector = new AssemblyPipeRunCollector();
                else
                    collector = new PartSweepCollector();
                return collector.Collect(document, options);
            }
            catch (Exception ex)
            {
                // The error is shown to the user and not rethrown.
                MessageBox.Show(ex.Message);
                return new List<Pipe>();
            }
        }
    }
}
