/*
 * Gathers pipes from an assembly by walking its top-level occurrences. Parts go to CollectPart,
 * and subassemblies go to CollectAssembly, which recurses through their sub-occurrences. A part
 * yields a pipe only if it has exactly one sweep feature and its document has the
 * "InterestedInEBOMCreation" interest. A subassembly is entered only if it has that interest too.
 * Exceptions are caught for each occurrence, so a failing occurrence is skipped and the walk goes
 * on. Pipe ids count up from 1 in the order pipes are added to the shared list.
 */
using Inventor;
using MELDERIA.TubePipe.Models;
using System.Collections.Generic;

namespace MELDERIA.TubePipe.Collectors
{
    public class AssemblyPipeRunCollector : Collector
    {
        private const string TubeAndPipeClientId = "{4D39D5F1-0985-4783-AA5A-FC16C288418C}";
        Selection.IsValidForSelection isValidForSelection;
        Selection.IsValidForSelection isPresentationValidForSelection;

        public AssemblyPipeRunCollector()
        {
            isValidForSelection = new Selection.IsValidForSelection(IsAssemblyOccurrence);
            isPresentationValidForSelection = new Selection.IsValidForSelection(IsPresentationOccurrence);
        }

        /// <summary>
        /// Gives true only for an occurrence whose definition is an assembly; any other entity, or
        /// an exception while reading its type, gives false.
        /// </summary>
        bool IsAssemblyOccurrence(object entity)
        {
            try
            {
                if (entity is ComponentOccurrence)
                {
                    return (entity as ComponentOccurrence).DefinitionDocumentType == DocumentTypeEnum.kAssemblyDocumentObject;
                }
            }
            catch (System.Exception) { }
            return false;
        }

        /// <summary>
        /// Same test as IsAssemblyOccurrence, but for presentation definitions.
        /// </summary>
        bool IsPresentationOccurrence(object entity)
        {
            try
            {
                if (entity is ComponentOccurrence)
                {
                    return (entity as ComponentOccurrence).DefinitionDocumentType == DocumentTypeEnum.kPresentationDocumentObject;
                }
            }
            catch (System.Exception) { }
            return false;
        }
        /// <summary>
        /// The feature argument is not read. If document is not an AssemblyDocument, the cast gives
        /// null, the outer catch takes the exception, and an empty list is returned.
        /// </summary>
        public override List<Pipe> Collect(Document document, object feature)
        {
            List<Pipe> pipes = new List<Pipe>();

            try
            {
                foreach (ComponentOccurrence occurrence in (document as AssemblyDocument).ComponentDefinition.Occurrences)
                {
                    // The catch for each occurrence keeps the loop running, and pipes added before
                    // a failure stay in the list.
                    try
                    {
                        //if it's a part
                        if (occurrence.DefinitionDocumentType == DocumentTypeEnum.kPartDocumentObject)
                        {
                            // Top-level parts get a null parent, so the pipe name is just the
                            // occurrence name.
                            CollectPart(pipes, occurrence, null);
                        }
                        //if subassembly
                        else if (occurrence.DefinitionDocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                        {
                            CollectAssembly(pipes, occurrence);
                        }
                    }
                    catch { }
                }
            }
            catch (System.Exception) { }
            return pipes;
        }

        /// <summary>
        /// Does the same part/subassembly dispatch as Collect, for a single entity. The application
        /// argument is not read, and anything that is not a ComponentOccurrence is ignored.
        /// </summary>
        private void CollectOccurrence(Application application, List<Pipe> pipes, object entity)
        {
            if (entity is ComponentOccurrence)
            {
                ComponentOccurrence occurrence = entity as ComponentOccurrence;
                //if it's a part
                if (occurrence.DefinitionDocumentType == DocumentTypeEnum.kPartDocumentObject)
                {
                    CollectPart(pipes, occurrence, null);
                }
                //if subassembly
                else if (occurrence.DefinitionDocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                {
                    CollectAssembly(pipes, occurrence);
                }
            }
        }

        private static void CollectPart(List<Pipe> pipes, ComponentOccurrence occurrence, ComponentOccurrence parent)
        {
            PartDocument part = occurrence.Definition.Document as PartDocument;

            // Parts with zero sweeps or with several sweeps give no pipe. SweepFeatures is
            // 1-based, so [1] below is the single sweep.
            if (part.ComponentDefinition.Features.SweepFeatures.Count != 1)
                return;

            if ((occurrence.Definition.Document as Document).DocumentInterests.HasInterest("InterestedInEBOMCreation"))
            {
                Profile profile;

                SweepFeature sweep = part.ComponentDefinition.Features.SweepFeatures[1];

                // The Id comes from the list size: with two pipes already collected, this pipe
                // gets Id 3. The profile out value is not used afterwards.
                Pipe pipe = new Pipe(Utils.SweepParser.SweepData(sweep, out profile), sweep, part as Document)
                {
                    Id = pipes.Count + 1,
                    TruePath = PartSweepCollector.CalculateTruePath(sweep, part),
                    Name = occurrence.Name,
                };

                // Parts inside a subassembly are named "parent - child". Only the immediate
                // subassembly's name is used, not the whole chain.
                if (parent != null)
                {
                    pipe.Name = parent.Name + " - " + occurrence.Name;
                }

                pipes.Add(pipe);
            }
        }

        private static void CollectAssembly(List<Pipe> pipes, ComponentOccurrence assemblyOccurrence)
        {
            // This interest check gates the whole subtree: without it, no nested pipe is
            // collected, even one whose own part has the interest.
            if (!(assemblyOccurrence.Definition.Document as Document).DocumentInterests.HasInterest("InterestedInEBOMCreation"))
                return;

            foreach (ComponentOccurrence occurrence in assemblyOccurrence.SubOccurrences)
            {
                try
                {
                    //if it's a part
                    if (occurrence.DefinitionDocumentType == DocumentTypeEnum.kPartDocumentObject)
                    {
                        CollectPart(pipes, occurrence, assemblyOccurrence);
                    }
                    //if subassembly look deeper
                    else if (occurrence.DefinitionDocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                    {
                        CollectAssembly(pipes, occurrence);
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }
    }
}
