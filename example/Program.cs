using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Example
{
    /// <summary>
    /// The BIM host's part: opens the model file, runs the extension's command on the model's selection, keeps the
    /// host's message loop going while the tool's window is open, then reports and saves the model.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Example.exe <model file>");
                return 2;
            }

            UIApplication host = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            UIDocument uiDocument = host.OpenAndActivateDocument(args[0]);
            Console.WriteLine("Model " + uiDocument.Document.PathName + ": " + uiDocument.Selection.Elements.Size + " element(s) selected");

            // The host hands the command an empty set, which the command may fill with elements to highlight.
            string message = "";
            ElementSet elements = new ElementSet();
            Result result = new REX.DReinfDrawing.DirectRevitAccess().Execute(new ExternalCommandData(host), ref message, elements);

            RunWhileFormsOpen();

            Console.WriteLine("Result: " + result + (string.IsNullOrEmpty(message) ? "" : " (" + message + ")"));
            foreach (Element element in uiDocument.Document.Elements)
            {
                ViewDrafting view = element as ViewDrafting;
                if (view == null)
                {
                    continue;
                }
                Console.WriteLine("Drafting view \"" + view.Name + "\"");
                foreach (Element other in uiDocument.Document.Elements)
                {
                    ImportInstance import = other as ImportInstance;
                    if (import != null && import.OwnerViewId.Equals(view.Id))
                    {
                        Console.WriteLine("  imported " + import.FilePath + " (" + import.Content.Count + " lines)");
                    }
                }
            }

            uiDocument.Document.Save();
            Console.WriteLine("Saved " + uiDocument.Document.PathName);
            return result == Result.Failed ? 1 : 0;
        }

        /// <summary>
        /// The host's message loop, kept running while a window of the tool is shown (a hidden one, such as the
        /// progress window between steps, does not count).
        /// </summary>
        private static void RunWhileFormsOpen()
        {
            if (!AnyFormShown())
            {
                return;
            }
            ApplicationContext loop = new ApplicationContext();
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                if (!AnyFormShown())
                {
                    timer.Stop();
                    loop.ExitThread();
                }
            };
            timer.Start();
            Application.Run(loop);
        }

        private static bool AnyFormShown()
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form.Visible)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
