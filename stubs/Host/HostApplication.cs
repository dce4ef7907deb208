// Stand-in for the BIM host's command interface and UI application (Autodesk.Revit.UI, .Attributes, .ApplicationServices, .Creation).
// For the engine: the selection is commandData.Application.ActiveUIDocument.Selection.Elements (or hostApplication.ActiveUIDocument.Selection.Elements), all elements are Document.Elements.
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual
    }

    public enum RegenerationOption
    {
        Manual
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option)
        {
        }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>
    /// The host application object.
    /// </summary>
    public class Application
    {
        /// <summary>
        /// The document open in the host's window, with its selection; null until one is opened.
        /// </summary>
        public Autodesk.Revit.UI.UIDocument ActiveUIDocument { get; internal set; }
    }
}

namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Succeeded,
        Failed,
        Cancelled
    }

    /// <summary>
    /// A command the host runs; elements is the set the command may hand back.
    /// </summary>
    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    /// <summary>
    /// What the host hands to a command it runs.
    /// </summary>
    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; private set; }
    }

    /// <summary>
    /// The host as the user works with it: the application and the document open in its window.
    /// </summary>
    public class UIApplication
    {
        public UIApplication(Autodesk.Revit.ApplicationServices.Application application)
        {
            Application = application;
        }

        public Autodesk.Revit.ApplicationServices.Application Application { get; private set; }

        public UIDocument ActiveUIDocument
        {
            get { return Application.ActiveUIDocument; }
        }

        /// <summary>
        /// Reads the model file and makes it the active document, with the selection the file holds.
        /// </summary>
        public UIDocument OpenAndActivateDocument(string path)
        {
            Application.ActiveUIDocument = new UIDocument(Document.Open(path));
            return Application.ActiveUIDocument;
        }
    }

    /// <summary>
    /// An open document and what is selected in it.
    /// </summary>
    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Autodesk.Revit.UI.Selection.Selection(document);
        }

        public Document Document { get; private set; }

        public Autodesk.Revit.UI.Selection.Selection Selection { get; private set; }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    /// <summary>
    /// The document's current selection; changing Elements changes what is selected (and saved as selected).
    /// </summary>
    public class Selection
    {
        private readonly Document document;

        public Selection(Document document)
        {
            this.document = document;
        }

        public ElementSet Elements
        {
            get { return document.SelectedElements; }
        }
    }
}

namespace Autodesk.Revit.Creation
{
    /// <summary>
    /// Creates new elements in a document.
    /// </summary>
    public class Document
    {
        private readonly Autodesk.Revit.DB.Document document;

        internal Document(Autodesk.Revit.DB.Document document)
        {
            this.document = document;
        }

        /// <summary>
        /// A new drafting view, named with the first free "Drafting View n".
        /// </summary>
        public ViewDrafting NewViewDrafting()
        {
            ViewDrafting view = new ViewDrafting();
            int number = 1;
            while (document.IsViewNameTaken("Drafting View " + number, null))
            {
                number++;
            }
            document.Add(view);
            view.Name = "Drafting View " + number;
            return view;
        }
    }
}
