// Stand-in for the part of Autodesk Inventor's API that the add-in calls: documents, assemblies and
// drawing sheets, as plain containers that the host's side fills.
using System.Collections.Generic;

namespace Inventor
{
    public enum DocumentTypeEnum
    {
        kPartDocumentObject,
        kAssemblyDocumentObject,
        kDrawingDocumentObject,
        kPresentationDocumentObject
    }

    public class Document
    {
        public Document(DocumentTypeEnum documentType, string displayName)
        {
            DocumentType = documentType;
            DisplayName = displayName;
        }

        public DocumentTypeEnum DocumentType { get; }

        public string DisplayName { get; }

        public DocumentInterests DocumentInterests { get; } = new DocumentInterests();

        /// <summary>
        /// Any set name gives a set here, made empty on first use and kept after that. Inventor's
        /// PropertySets gives only the sets the document has and fails on any other name.
        /// </summary>
        public NamedCollection<PropertySet> PropertySets { get; } = new NamedCollection<PropertySet>(name => new PropertySet());
    }

    /// <summary>
    /// The interests that the host's side gave the document.
    /// </summary>
    public class DocumentInterests
    {
        private readonly List<string> interests = new List<string>();

        public void Add(string interest) => interests.Add(interest);

        public bool HasInterest(string interest) => interests.Contains(interest);
    }

    public class PropertySet : IndexedCollection<Property>
    {
        /// <summary>
        /// A property whose name the set already holds is added beside the first one here, while
        /// Inventor refuses a name the set already holds.
        /// </summary>
        public Property Add(object value, string name) => Add(new Property(name, value));
    }

    public class Property
    {
        public Property(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; set; }
    }

    public class ComponentDefinition
    {
        internal ComponentDefinition(Document document)
        {
            Document = document;
        }

        public object Document { get; }
    }

    public class PartComponentDefinition : ComponentDefinition
    {
        internal PartComponentDefinition(Document document, SweepFeatures sweepFeatures) : base(document)
        {
            Features = new PartFeatures(sweepFeatures);
        }

        public PartFeatures Features { get; }
    }

    public class PartDocument : Document
    {
        public PartDocument(string displayName, params SweepFeature[] sweeps) : base(DocumentTypeEnum.kPartDocumentObject, displayName)
        {
            ComponentDefinition = new PartComponentDefinition(this, new SweepFeatures(sweeps));
            ComponentDefinitions = new IndexedCollection<PartComponentDefinition>(ComponentDefinition);
        }

        public PartComponentDefinition ComponentDefinition { get; }

        public IndexedCollection<PartComponentDefinition> ComponentDefinitions { get; }
    }

    public class AssemblyComponentDefinition : ComponentDefinition
    {
        internal AssemblyComponentDefinition(Document document, ComponentOccurrence[] occurrences) : base(document)
        {
            Occurrences = new IndexedCollection<ComponentOccurrence>(occurrences);
        }

        public IndexedCollection<ComponentOccurrence> Occurrences { get; }
    }

    public class AssemblyDocument : Document
    {
        public AssemblyDocument(string displayName, params ComponentOccurrence[] occurrences) : base(DocumentTypeEnum.kAssemblyDocumentObject, displayName)
        {
            ComponentDefinition = new AssemblyComponentDefinition(this, occurrences);
        }

        public AssemblyComponentDefinition ComponentDefinition { get; }
    }

    /// <summary>
    /// An occurrence of a part or an assembly. The occurrences of an assembly are its
    /// SubOccurrences; a part has none.
    /// </summary>
    public class ComponentOccurrence
    {
        public ComponentOccurrence(string name, ComponentDefinition definition)
        {
            Name = name;
            Definition = definition;
        }

        public string Name { get; }

        public ComponentDefinition Definition { get; }

        public DocumentTypeEnum DefinitionDocumentType => ((Document)Definition.Document).DocumentType;

        public IndexedCollection<ComponentOccurrence> SubOccurrences =>
            (Definition as AssemblyComponentDefinition)?.Occurrences ?? new IndexedCollection<ComponentOccurrence>();
    }

    public class DrawingDocument : Document
    {
        public DrawingDocument(string displayName, params Sheet[] sheets) : base(DocumentTypeEnum.kDrawingDocumentObject, displayName)
        {
            Sheets = new IndexedCollection<Sheet>(sheets);
            ActiveSheet = sheets.Length > 0 ? sheets[0] : null;
        }

        public IndexedCollection<Sheet> Sheets { get; }

        public Sheet ActiveSheet { get; set; }
    }

    public class Sheet
    {
        public Sheet(double height, Border border, params DrawingView[] drawingViews)
        {
            Height = height;
            Border = border;
            DrawingViews = new IndexedCollection<DrawingView>(drawingViews);
        }

        public double Height { get; }

        public Border Border { get; }

        public IndexedCollection<DrawingView> DrawingViews { get; }

        public CustomTables CustomTables { get; } = new CustomTables();
    }

    public class Border
    {
        public Border(Box2d rangeBox)
        {
            RangeBox = rangeBox;
        }

        public Box2d RangeBox { get; }
    }

    /// <summary>
    /// A view of a model on a sheet.
    /// </summary>
    public class DrawingView
    {
        public DrawingView(Document referencedDocument)
        {
            ReferencedDocumentDescriptor = new DocumentDescriptor(referencedDocument);
        }

        public DocumentDescriptor ReferencedDocumentDescriptor { get; }
    }

    public class DocumentDescriptor
    {
        internal DocumentDescriptor(Document referencedDocument)
        {
            ReferencedDocument = referencedDocument;
        }

        public object ReferencedDocument { get; }
    }

    public class CustomTables : IndexedCollection<CustomTable>
    {
        /// <summary>
        /// Only the title and the placement point are kept. The column count, row count, column
        /// titles, contents, widths and heights, which Inventor builds the table from, are ignored
        /// here.
        /// </summary>
        public CustomTable Add(string title, Point2d placementPoint, int numberOfColumns, int numberOfRows, ref string[] columnTitles,
            object contents, object columnWidths, object rowHeights, object moreInfo) => Add(new CustomTable(this, title, placementPoint));
    }

    public class CustomTable
    {
        private readonly CustomTables parent;

        internal CustomTable(CustomTables parent, string title, Point2d position)
        {
            this.parent = parent;
            Title = title;
            Position = position;
        }

        public string Title { get; }

        public Point2d Position { get; }

        public void Delete() => parent.Remove(this);
    }
}
