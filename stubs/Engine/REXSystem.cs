// Stand-in for the extension engine's system services: saving/loading the data blocks, the caption, errors, progress and regional settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.REX.Framework;

namespace REX.Common
{
    public class REXSystem : REXExtensionObject
    {
        private REXRegionalSettings regionalSettings;
        private string currentFile;

        public readonly REXSystemBase SystemBase = new REXSystemBase();

        public REXSystem(REXExtension Ext) : base(Ext)
        {
        }

        public REXRegionalSettings RegionalSettings
        {
            get { return regionalSettings ?? (regionalSettings = REXRegionalSettings.Load(ThisExtension.GetREXEnvironment().GetCommonDataLocation())); }
        }

        /// <summary>
        /// The key under which the host keeps the extension's data.
        /// </summary>
        private string DataKey
        {
            get { return "REX_Data_" + ThisContext.Extension.Name; }
        }

        public bool SaveToFile(bool selectFile)
        {
            return SaveToFile(selectFile, false);
        }

        /// <summary>
        /// Writes the data and results blocks (each: version, length, the block's own OnSave) to a file the user picks,
        /// to the file opened or saved last (toCurrentFile), or else to the host document's data.
        /// </summary>
        public bool SaveToFile(bool selectFile, bool toCurrentFile)
        {
            string file = toCurrentFile ? currentFile : null;
            if (selectFile)
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.Filter = ThisContext.Extension.Name + " (*.rex)|*.rex|*.*|*.*";
                    if (dialog.ShowDialog(ThisExtension.GetWindowForParent()) != DialogResult.OK)
                        return false;
                    file = dialog.FileName;
                }
            }

            // A save from the menu takes what the window shows, as OK does before the run.
            if (selectFile || toCurrentFile)
                ThisExtension.OnSetData();

            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            if (!WriteBlock(writer, ThisExtension.GetData()) || !WriteBlock(writer, ThisExtension.GetResults()))
                return false;
            writer.Flush();
            byte[] bytes = stream.ToArray();

            if (file != null)
            {
                File.WriteAllBytes(file, bytes);
                currentFile = file;
                SetCaption();
                return true;
            }
            return WriteDocumentData(bytes);
        }

        /// <summary>
        /// Reads what SaveToFile wrote, from a file the user picks or from the host document's data; false when there is nothing.
        /// </summary>
        public bool LoadFromFile(bool selectFile)
        {
            byte[] bytes;
            if (selectFile)
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    dialog.Filter = ThisContext.Extension.Name + " (*.rex)|*.rex|*.*|*.*";
                    if (dialog.ShowDialog(ThisExtension.GetWindowForParent()) != DialogResult.OK)
                        return false;
                    bytes = File.ReadAllBytes(dialog.FileName);
                    currentFile = dialog.FileName;
                }
            }
            else
            {
                bytes = ReadDocumentData();
            }
            if (bytes == null || bytes.Length == 0)
                return false;

            BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
            bool loaded = ReadBlock(reader, ThisExtension.GetData()) && ReadBlock(reader, ThisExtension.GetResults());
            if (selectFile)
            {
                SetCaption();
                ThisExtension.OnUpdateDialogs();
            }
            return loaded;
        }

        private static bool WriteBlock(BinaryWriter writer, REXData block)
        {
            if (block == null)
                return true;
            MemoryStream stream = new MemoryStream();
            BinaryWriter blockWriter = new BinaryWriter(stream);
            if (!block.Save(blockWriter))
                return false;
            blockWriter.Flush();
            writer.Write(block.VersionCurrent);
            writer.Write((int)stream.Length);
            writer.Write(stream.ToArray());
            return true;
        }

        /// <summary>
        /// Each block is read from its own bytes, so a block that reads less than was written leaves the next one in place.
        /// </summary>
        private static bool ReadBlock(BinaryReader reader, REXData block)
        {
            if (block == null)
                return true;
            if (reader.BaseStream.Position >= reader.BaseStream.Length)
                return false;
            int version = reader.ReadInt32();
            int length = reader.ReadInt32();
            byte[] bytes = reader.ReadBytes(length);
            return block.Load(version, new BinaryReader(new MemoryStream(bytes)));
        }

        /// <summary>
        /// The BIM host keeps the data in a parameter of the document's project information; other hosts in the context.
        /// </summary>
        private byte[] ReadDocumentData()
        {
            if (ThisExtension.Revit.ActiveDocument != null)
            {
                string text = ThisExtension.Revit.Parameters.GetValue(ThisExtension.Revit.ActiveDocument.ProjectInformation, DataKey);
                return string.IsNullOrEmpty(text) ? null : Convert.FromBase64String(text);
            }
            object data;
            return ThisContext.Product.References.TryGetValue(DataKey, out data) ? data as byte[] : null;
        }

        private bool WriteDocumentData(byte[] bytes)
        {
            if (ThisExtension.Revit.ActiveDocument != null)
            {
                string text = Convert.ToBase64String(bytes);
                return ThisExtension.Revit.Parameters.SetValue(ThisExtension.Revit.ActiveDocument.ProjectInformation, DataKey, ref text);
            }
            ThisContext.Product.References[DataKey] = bytes;
            return true;
        }

        /// <summary>
        /// The window's caption: the extension's description, and the file it was opened from or saved to.
        /// </summary>
        public void SetCaption()
        {
            REXExtensionForm form = ThisExtension.GetForm();
            if (form == null)
                return;
            string caption = ThisApplication.GetText("REX_ModuleDescription") ?? ThisContext.Extension.Name;
            if (currentFile != null)
                caption += " - " + Path.GetFileName(currentFile);
            form.Text = caption;
        }
    }

    public class REXSystemBase
    {
        public readonly REXErrorList Errors = new REXErrorList();
        public readonly REXTools Tools = new REXTools();
    }

    public class REXTools
    {
        private REXProgressWindow progress;

        public IREXProgress ProgressTask
        {
            get { return progress ?? (progress = new REXProgressWindow()); }
        }
    }

    public class REXError
    {
        public string Id;
        public string Text;
        public object Data;
    }

    /// <summary>
    /// The errors an extension reported during its run.
    /// </summary>
    public class REXErrorList : List<REXError>
    {
        public void AddError(string id, string text, object data)
        {
            Add(new REXError { Id = id, Text = text, Data = data });
        }
    }

    public class REXPreferences : REXExtensionObject
    {
        public readonly REXPreferencesBase PreferencesBase2;

        public REXPreferences(REXExtension Ext) : base(Ext)
        {
            PreferencesBase2 = new REXPreferencesBase(Ext);
        }
    }

    public class REXPreferencesBase : REXExtensionObject
    {
        public REXPreferencesBase(REXExtension Ext) : base(Ext)
        {
        }

        public REXRegionalSettings RegionalSettings
        {
            get { return ThisExtension.System.RegionalSettings; }
        }
    }
}
