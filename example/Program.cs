using System;
using System.Windows.Forms;
using Autodesk.REX.Framework;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using REX.Common.Robot;

namespace Example
{
    /// <summary>
    /// The BIM host's part: opens the model file, runs the extension's command on the model's selection, keeps the
    /// host's message loop going while the tool's window is open, then reports and saves the model. With --analysis
    /// it plays the analysis host instead: the engine creates the extension with the host's input in its context.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "--analysis")
            {
                return RunAnalysisHost(args[1]);
            }
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Example.exe [--analysis] <model file>");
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
        /// The analysis host's part: its input (the selected elements, and the code and databases of the model's project
        /// information) goes into the engine context, and the engine creates and shows the extension's application.
        /// </summary>
        private static int RunAnalysisHost(string model)
        {
            UIApplication host = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            UIDocument uiDocument = host.OpenAndActivateDocument(model);
            RobotReinfSettings input = new RobotReinfSettings();
            input.FromRobot = true;
            input.ReinfCode = ProjectValue(uiDocument.Document, "Reinforcement Code");
            input.BarDbName = ProjectValue(uiDocument.Document, "Bar Database");
            input.ShapeDbName = ProjectValue(uiDocument.Document, "Shape Database");
            input.CultureInfoName = ProjectValue(uiDocument.Document, "Regional");
            foreach (Element element in uiDocument.Selection.Elements)
            {
                input.ElementIDs.Add(element.Id.IntegerValue);
                input.ElementNames.Add(element.Name);
            }
            Console.WriteLine("Model " + uiDocument.Document.PathName + ": " + input.ElementIDs.Count + " element(s) handed on, code " + input.ReinfCode);

            REXContext ctx = new REXContext();
            ctx.Product.Type = REXInterfaceType.Rcim;
            ctx.Product.Objects["Application"] = host.Application;
            input.Write(ref ctx);
            REX.DReinfDrawing.Application application = new REX.DReinfDrawing.Application();
            if (application.Create(ref ctx))
            {
                application.Show();
                RunWhileFormsOpen();
            }
            Console.WriteLine("Result: " + ctx.Extension.Result);
            return ctx.Extension.Result == REXResultType.Error ? 1 : 0;
        }

        private static string ProjectValue(Document document, string name)
        {
            Parameter parameter = document.ProjectInformation.get_Parameter(name);
            return parameter != null ? parameter.AsString() : "";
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
