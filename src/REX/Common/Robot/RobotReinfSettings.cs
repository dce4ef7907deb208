using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Autodesk.REX.Framework;

namespace REX.Common.Robot
{
    /// <summary>
    /// Settings od Robot input to the REX (to overcome API limitations in Robot)
    /// </summary>
    public class RobotReinfSettings
    {
        /// <summary>
        /// Version
        /// </summary>
        public int Version = 2;
        /// <summary>
        /// Defaul Reinforcement Code
        /// </summary>
        public string ReinfCode = "";
        /// <summary>
        /// Level of the selected building
        /// </summary>
        public List<string> Levels = new List<string>();
        /// <summary>
        /// Indexes of the selected building
        /// </summary>
        public List<int> Indexes = new List<int>();
        /// <summary>
        /// Element names of the selected building
        /// </summary>
        public List<string> ElementNames = new List<string>();
        /// <summary>
        /// Element IDs of the selected building
        /// </summary>
        public List<int> ElementIDs = new List<int>();

        /// <summary>
        /// Algorithm for selecting Longitudinal Rebars are ribbed (True = ribbed, False = smooth)
        /// </summary>
        public bool IsLongSteelRibbed = true;
        /// <summary>
        /// Mechanical charasteristic name for the algorithm of the longitudinal rebars
        /// </summary>
        public string LongSteelName = "";
        /// <summary>
        /// Steel strength for the alogirhtm af longitudinal rebars
        /// </summary>
        public double LongSteelStrength = 0;
        /// <summary>
        /// Algorithm for selecting Transversal Rebars are ribbed (True = ribbed, False = smooth)
        /// </summary>
        public bool IsTranSteelRibbed = true;
        /// <summary>
        /// Mechanical charasteristic name for the algorithm of the transversal rebars
        /// </summary>
        public string TranSteelName = "";
        /// <summary>
        /// Steel strength for the alogirhtm af transversal rebars
        /// </summary>
        public double TranSteelStrength = 0;

        /// <summary>
        /// List of Diameters of ESA Database which are given to ASD (reduced list)
        /// </summary>
        public List<double> REXdiams = new List<double>();
        /// <summary>
        /// List of Diameters of ESA Database which are given by ASD
        /// </summary>
        public List<double> ROBOTdiams = new List<double>();

        /// <summary>
        /// Is the input for Robot
        /// </summary>
        public bool FromRobot = false;
        /// <summary>
        /// Is Model frozen during selection in the Robot
        /// </summary>
        public bool IsFreezed = false;
        /// <summary>
        /// Rebar nominal diameter is chosen (not really diameter, but based on Robot mechanical characteristics)
        /// FALSE = Diameter
        /// TRUE = closest nominal diameter based on input diameter
        /// </summary>
        public bool ClosestDiam = false;
        /// <summary>
        /// Supplied from Reinforcement Object in the Robot
        /// </summary>
        public bool IsReinfObject = false;
        /// <summary>
        /// The selection from Robot is not used for calculation but only for checking, when analysed siezed is changed
        /// </summary>
        public bool DontUseSelecton = false;
        /// <summary>
        /// The selection from Robot has only formwork components
        /// </summary>
        public bool FormworkOnly = false;
        /// <summary>
        /// Colection of Database Rebar Families selected with ReCo Shortcuts
        /// </summary>
        public List<int> RstBarRebarBarFamilyId = new List<int>();
        /// <summary>
        /// Colection of Database Strirrup Families selected with ReCo Shortcuts
        /// </summary>
        public List<int> RstStirRebarBarFamilyId = new List<int>();
        /// <summary>
        /// Name of the Database used for Rebar Selection
        /// </summary>
        public string BarDbName = "";
        /// <summary>
        /// Name of the Database used for Stirrup Selection
        /// </summary>
        public string ShapeDbName = "";
        /// <summary>
        /// List of Rebar diameter names from ESA database translated to the Core.Const.LateRebarDiam
        /// </summary>
        public List<string> RsaBarDiamName = new List<string>();
        /// <summary>
        /// List of Stirrup diameter names from ESA database translated to the Core.Const.LateRebarDiam
        /// </summary>
        public List<string> RsaStirDiamName = new List<string>();
        /// <summary>
        /// List of Rebar steel types from ESA database translated to the Core.Const.LateRebarSteel
        /// </summary>
        public List<string> RsaBarSteel = new List<string>();
        /// <summary>
        /// List of Stirrup steel types from ESA database translated to the Core.Const.LateRebarSteel
        /// </summary>
        public List<string> RsaStirSteel = new List<string>();
        /// <summary>
        /// List of Rebar functional descriptions from ESA database translated to the Core.Const.LateRebarStructFuncDesc
        /// </summary>
        public List<string> BarFuncDesc = new List<string>();
        /// <summary>
        /// List of Rebar functional descriptions from ESA database translated to the Core.Const.LateRebarStructFuncDesc
        /// </summary>
        public List<string> StirFuncDesc = new List<string>();
        /// <summary>
        /// Culture Info Name in Robot
        /// </summary>
        public string CultureInfoName = "";
        /// <summary>
        /// Default Consructor
        /// </summary>
        public RobotReinfSettings()
        {
            // Replaces the lists the field initializers already created; only these six are reset
            // here, the other lists keep their initializer instances.
            Levels = new List<string>();
            Indexes = new List<int>();
            ElementNames = new List<string>();
            ElementIDs = new List<int>();
            REXdiams = new List<double>();
            ROBOTdiams = new List<double>();
        }

        /// <summary>
        /// Stores the REX Extension Data to the memory
        /// </summary>
        /// <param name="REXCtx">REX Context</param>
        public bool Write(ref REXContext REXCtx)
        {
            // The stream stays open and is handed to the extension references, so it must not be
            // disposed here.
            MemoryStream stream = new MemoryStream();
            // Serialization happens before touching the references, so a failed write leaves any
            // previously stored stream in place.
            bool suc = Write(ref stream);
            if (suc)
            {
                //Save Data
                if (REXCtx.Extension.References.ContainsKey(this.GetType().FullName))
                {
                    // Keyed by the full type name, so there is one stored block per settings type
                    // and a second write replaces the first.
                    REXCtx.Extension.References[this.GetType().FullName] = stream;
                }
                else
                {
                    REXCtx.Extension.References.Add(this.GetType().FullName, stream);
                }
                // Wrtie OK
                return true;
            }
            else
            {
                // Only reached when the write failed, so this always returns false.
                return suc;
            }
        }

        /// <summary>
        /// Reads the REX Extension Data from the memory
        /// </summary>
        /// <param name="REXCtx">REX Context</param>
        public bool Read(ref REXContext REXCtx)
        {
            // Returns false when nothing was stored under this type name, leaving all fields at
            // their current values.
            if (REXCtx.Extension.References.ContainsKey(this.GetType().FullName))
            {
                // Load Data
                MemoryStream stream = (MemoryStream)(REXCtx.Extension.References[this.GetType().FullName]);
                // The stored stream is read from position zero, so the same stream can be read
                // repeatedly.
                return Read(ref stream);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the values from another class
        /// </summary>
        /// <param name="Data">Class with all properties filled</param>
        public void Set(RobotReinfSettings Data)
        {
            // Copies by round-tripping through the binary format, so every field the format
            // carries is copied and the lists become separate instances. Fields left out of Write
            // and Read, such as ClosestDiam, are not copied.
            MemoryStream stream = new MemoryStream();
            // The result of the write is not checked; if it fails partway, Read sees a truncated
            // stream and returns false with some fields already overwritten.
            Data.Write(ref stream);
            Read(ref stream);
        }

        /// <summary>
        /// Stores the data of this class to the memory stream
        /// </summary>
        /// <param name="Stream">Memory stream, where the values will be written</param>
        public bool Write(ref MemoryStream Stream)
        {
            // Any exception, including a null list or a null string field, turns into a false
            // result; bytes written before the failure remain in the stream.
            try
            {
                // The writer is not disposed or flushed explicitly, so the caller's stream is left
                // open.
                BinaryWriter writer = new BinaryWriter(Stream);
                // The field order below is the wire format. Read must consume the same fields in
                // the same order, and new fields belong at the end so older data stays readable.
                writer.Write(Version);
                
                // Strings are written length-prefixed by BinaryWriter; a null string throws and
                // makes the method return false.
                writer.Write(ReinfCode);
                
                // Each list is written as an Int32 count followed by that many items, so an empty
                // list costs only the count.
                writer.Write(Levels.Count);
                for (int i = 0; i < Levels.Count; i++)
                {
                    writer.Write(Levels[i]);
                }

                writer.Write(Indexes.Count);
                for (int i = 0; i < Indexes.Count; i++)
                {
                    writer.Write(Indexes[i]);
                }

                writer.Write(ElementNames.Count);
                for (int i = 0; i < ElementNames.Count; i++)
                {
                    writer.Write(ElementNames[i]);
                }

                writer.Write(ElementIDs.Count);
                for (int i = 0; i < ElementIDs.Count; i++)
                {
                    writer.Write(ElementIDs[i]);
                }

                writer.Write(IsLongSteelRibbed);
                writer.Write(LongSteelName);
                writer.Write(LongSteelStrength);
                writer.Write(IsTranSteelRibbed);
                writer.Write(TranSteelName);
                writer.Write(TranSteelStrength);

                writer.Write(FromRobot);
                writer.Write(IsFreezed);

                writer.Write(IsReinfObject);
                writer.Write(DontUseSelecton);

                // The culture name is stored as written, so reading in a different process
                // restores the original Robot culture name.
                writer.Write(CultureInfoName);

                writer.Write(REXdiams.Count);
                foreach (double d in this.REXdiams)
                {
                    writer.Write(d);
                }

                writer.Write(ROBOTdiams.Count);
                foreach (double d in this.ROBOTdiams)
                {
                    writer.Write(d);
                }

                // The block from here to FormworkOnly is the version-2 part of the format; Read
                // only expects it when the stored version is greater than 1.
                writer.Write(RstBarRebarBarFamilyId.Count);
                foreach (int i in this.RstBarRebarBarFamilyId)
                {
                    writer.Write(i);
                }

                writer.Write(RstStirRebarBarFamilyId.Count);
                foreach (int i in this.RstStirRebarBarFamilyId)
                {
                    writer.Write(i);
                }

                writer.Write(RsaBarDiamName.Count);
                foreach (string s in this.RsaBarDiamName)
                {
                    writer.Write(s);
                }

                writer.Write(RsaStirDiamName.Count);
                foreach (string s in this.RsaStirDiamName)
                {
                    writer.Write(s);
                }

                writer.Write(RsaBarSteel.Count);
                foreach (string s in this.RsaBarSteel)
                {
                    writer.Write(s);
                }

                writer.Write(RsaStirSteel.Count);
                foreach (string s in this.RsaStirSteel)
                {
                    writer.Write(s);
                }

                writer.Write(BarFuncDesc.Count);
                foreach (string s in this.BarFuncDesc)
                {
                    writer.Write(s);
                }

                writer.Write(StirFuncDesc.Count);
                foreach (string s in this.StirFuncDesc)
                {
                    writer.Write(s);
                }

                writer.Write(BarDbName);
                writer.Write(ShapeDbName);

                // This is the last field in the current format; any new field goes after it, in
                // both Write and Read.
                writer.Write(FormworkOnly);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the data from a memory stream to the class properties
        /// </summary>
        /// <param name="Stream">Memory stream where the values are stored</param>
        public bool Read(ref MemoryStream Stream)
        {
            // A short or malformed stream throws EndOfStreamException, which is caught as false.
            // Fields read before the failure keep their new values.
            try
            {
                // Rewinds first so a stream that was just written can be read straight back, as
                // Set does.
                Stream.Seek(0, SeekOrigin.Begin);
                BinaryReader reader = new BinaryReader(Stream);
                // The stored version gates the version-2 block below.
                int version = reader.ReadInt32();

                ReinfCode = reader.ReadString();
                Levels.Clear();
                // A count of zero or less makes the loop skip, so the list stays empty.
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    Levels.Add(reader.ReadString());
                }

                Indexes.Clear();
                count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    Indexes.Add(reader.ReadInt32());
                }

                ElementNames.Clear();
                count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    ElementNames.Add(reader.ReadString());
                }

                ElementIDs.Clear();
                count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    ElementIDs.Add(reader.ReadInt32());
                }

                IsLongSteelRibbed = reader.ReadBoolean();
                LongSteelName = reader.ReadString();
                LongSteelStrength = reader.ReadDouble();
                IsTranSteelRibbed = reader.ReadBoolean();
                TranSteelName = reader.ReadString();
                TranSteelStrength = reader.ReadDouble();

                FromRobot = reader.ReadBoolean();
                IsFreezed = reader.ReadBoolean();

                IsReinfObject = reader.ReadBoolean();
                DontUseSelecton = reader.ReadBoolean();

                CultureInfoName = reader.ReadString();

                //Diams
                REXdiams.Clear();
                count = reader.ReadInt32();
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        REXdiams.Add(reader.ReadDouble());
                    }
                }

                ROBOTdiams.Clear();
                count = reader.ReadInt32();
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        ROBOTdiams.Add(reader.ReadDouble());
                    }
                }

                // Data written by a version-1 writer ends here.
                if (version > 1)
                {
                    RstBarRebarBarFamilyId.Clear();
                    count = reader.ReadInt32();
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            RstBarRebarBarFamilyId.Add(reader.ReadInt32());
                        }
                    }

                    RstStirRebarBarFamilyId.Clear();
                    count = reader.ReadInt32();
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            RstStirRebarBarFamilyId.Add(reader.ReadInt32());
                        }
                    } 

                    RsaBarDiamName.Clear();
                    count = reader.ReadInt32();
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            RsaBarDiamName.Add(reader.ReadString());
                        }
                    }

                    RsaStirDiamName.Clear();
                    count = reader.ReadInt32();
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            RsaStirDiamName.Add(reader.ReadString());
                        }
                    }

                    RsaBarSteel.Clear();
                    count = reader.ReadInt32();
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            RsaBarSteel.Add(reader.ReadString());
                        }
                    }

                    RsaStirSteel.Clear();
                    count = reader.ReadInt32();
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            RsaStirSteel.Add(reader.ReadString());
                        }
                    }

                    BarFuncDesc.Clear();
                    count = reader.ReadInt32();
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            BarFuncDesc.Add(reader.ReadString());
                        }
                    }

                    StirFuncDesc.Clear();
                    count = reader.ReadInt32();
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            StirFuncDesc.Add(reader.ReadString());
                        }
                    }

                    BarDbName = reader.ReadString();
                    ShapeDbName = reader.ReadString();

                    // The stream may hold more bytes after this field; they are ignored.
                    FormworkOnly = reader.ReadBoolean();
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
