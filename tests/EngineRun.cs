using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using REX.Common;
using REX.DReinfDrawing;
using Xunit;

/// <summary>
/// A fresh copy of the built engine folder, pointed at by REX_ENGINE_ROOT and with the engine's messages logged until
/// disposed; a model opened in the BIM host in it, and the host's command run on that model.
/// </summary>
sealed class EngineRun : IDisposable
{
    public const string Column = "[FamilyInstance 201]\nName = 400 x 400mm\nCategory = Structural Columns\nStructural Type = Column\nBar Types = 11\n"
        + "Stirrup Types = 13\nMark = C1\nWidth = 400\nDepth = 400\nLength = 3500\nSelected = yes\n\n";

    readonly string previous = Environment.GetEnvironmentVariable("REX_ENGINE_ROOT");
    public readonly string Root = Path.Combine(Path.GetTempPath(), "rex-run-" + Guid.NewGuid().ToString("N"));
    public readonly List<string> Messages = new List<string>();
    public readonly List<string> Boxes = new List<string>();
    public UIApplication Host;

    /// <summary>
    /// The engine copy, with the model's blocks (if any) opened in the host.
    /// </summary>
    public EngineRun(string model = null)
    {
        Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Engine"), Root);
        Environment.SetEnvironmentVariable("REX_ENGINE_ROOT", Root);
        REXExtension.MessageLog = Messages;
        if (model != null)
            Open(model);
    }

    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        foreach (string folder in Directory.GetDirectories(from))
            Copy(folder, Path.Combine(to, Path.GetFileName(folder)));
    }

    /// <summary>
    /// Writes a model file of a project and the given blocks and opens it in a new host.
    /// </summary>
    public Document Open(string model)
    {
        string path = Path.Combine(Root, "model.txt");
        File.WriteAllText(path, "[ProjectInfo 1]\nProject Name = Test\n\n" + model);
        Host = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
        return Host.OpenAndActivateDocument(path).Document;
    }

    /// <summary>
    /// Runs the command as the host does; the message boxes it shows are noted in Boxes and closed.
    /// </summary>
    public Result Execute()
    {
        return ClosingBoxes(Boxes, delegate
        {
            string message = "";
            return new DirectRevitAccess().Execute(new ExternalCommandData(Host), ref message, new ElementSet());
        });
    }

    /// <summary>
    /// Runs the command, which must succeed, and returns the tool's window it opened.
    /// </summary>
    public REXExtensionForm Start()
    {
        Assert.Equal(Result.Succeeded, Execute());
        REXExtensionForm form = null;
        foreach (Form open in OpenForms())
            form = open as REXExtensionForm ?? form;
        Assert.NotNull(form);
        return form;
    }

    /// <summary>
    /// Runs the code; the message boxes it shows are noted in boxes and closed.
    /// </summary>
    public static T ClosingBoxes<T>(List<string> boxes, Func<T> run)
    {
        Timer closer = new Timer { Interval = 100 };
        closer.Tick += delegate
        {
            foreach (Form form in OpenForms())
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    boxes.Add(text != null ? (string)text.GetValue(form) : form.Text);
                    form.Close();
                }
            }
        };
        closer.Start();
        try
        {
            return run();
        }
        finally
        {
            closer.Stop();
        }
    }

    public static List<Form> OpenForms()
    {
        List<Form> forms = new List<Form>();
        foreach (Form form in Application.OpenForms)
            forms.Add(form);
        return forms;
    }

    public static void CloseForms()
    {
        foreach (Form form in OpenForms())
            form.Close();
        Application.DoEvents();
    }

    public void Dispose()
    {
        CloseForms();
        REXExtension.MessageLog = null;
        Environment.SetEnvironmentVariable("REX_ENGINE_ROOT", previous);
        Directory.Delete(Root, true);
    }
}
