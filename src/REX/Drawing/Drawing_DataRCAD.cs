using System;
using System.IO;
using System.Globalization; // for CultureInfo

namespace REX.Drawing
{
  /// <summary>
  /// Drawing options for one element. Write and Read must keep the same field order, and each new
  /// field goes at the end with a higher Version.
  /// </summary>
  public class RCADDrawingData
  {
    // --- Stored in the file---

    //-----------------------------
    // Call RCAD API function
    //-----------------------------
    public bool UserPositioning = false;
    public bool DrawPulledBars = false;
    public bool DrawFormworkOnly = false;

    //-------------------------
    // Call Template input page
    //-------------------------
    public int Version = 3;
    public string ElementName = "Element";
    public string Position = "1.1.1";
    public int ElementQuantity = 1;
    public bool AddElem = true;
    /// <summary>
    /// Write never writes this and Read never reads it, so Set and stream restores keep the current
    /// value.
    /// </summary>
    public bool DrawReinforcement = true;
    public string AxisVertical = "A";
    public string AxisHorizontal = "1";

    //-------------------------
    // ASD data
    //-------------------------
    public string CultureInfoName = "en-US";
    public string ASDVersion = REX.Common.REXVersion.DedicatedVersionName;
    public string ASDType = "rbcr";
    public string ASDTemplate = "";

    // ---End of stored---

    public bool Write(ref Autodesk.REX.Framework.REXContext REXCtx)
    {
      MemoryStream stream = new MemoryStream();

      // If writing fails, the new stream is dropped and any stream already stored under this key
      // is kept.
      if(Write(ref stream))
      {
        // Replace the stream if already exists.
        if(REXCtx.Extension.References.ContainsKey(GetType().FullName))
          REXCtx.Extension.References[GetType().FullName] = stream;
        // Add a new one.
        else
          REXCtx.Extension.References.Add(GetType().FullName, stream);

        return true;
      }

      return false;
    }

    public bool Read(ref Autodesk.REX.Framework.REXContext REXCtx)
    {
      // The full type name is the key, so the context holds one stream per data type.
      if(REXCtx.Extension.References.ContainsKey(GetType().FullName))
      {
        // The stored object must be a MemoryStream, because the cast throws otherwise and nothing
        // here catches it.
        MemoryStream stream = (MemoryStream) REXCtx.Extension.References[GetType().FullName];
        return Read(ref stream);
      }

      return false;
    }

    public void Set(RCADDrawingData Data)
    {
      // Copies the other object by writing it to a temporary stream and reading that back, so only
      // serialized fields are copied.
      MemoryStream stream = new MemoryStream();

      Data.Write(ref stream);
      Read(ref stream);
    }

    public bool Write(ref MemoryStream Stream)
    {
      try
      {
        // Strings are length-prefixed, so each ReadString consumes exactly one field. Version
        // takes 4 bytes and each bool takes 1, so ElementName starts at offset 7.
        BinaryWriter writer = new BinaryWriter(Stream);

        // Version number.
        writer.Write(Version);
        // User positioning.
        writer.Write(UserPositioning);
        // Is it added?
        writer.Write(AddElem);
        // Draw pulled bars
        writer.Write(DrawPulledBars);
        // Element name.
        writer.Write(ElementName);
        // Position.
        writer.Write(Position);
        // Quantity.
        writer.Write(ElementQuantity);
        // Local axis.
        writer.Write(AxisVertical);
        writer.Write(AxisHorizontal);
        // Culture info.
        writer.Write(CultureInfoName);
        // ASD information;
        writer.Write(ASDVersion);
        writer.Write(ASDType);
        writer.Write(ASDTemplate);
        // Draw formwork only?
        // Write last to be Import 2014.2 DWG version compatible.
        writer.Write(DrawFormworkOnly);
        return true;
      }
      catch
      {
        // Any exception returns false, and bytes written before it stay in the stream.
        return false;
      }
    }

    public bool Read(ref MemoryStream Stream)
    {
      try
      {
        // Writing leaves the position at the end, so rewind before reading.
        Stream.Seek(0, SeekOrigin.Begin);
        // Fields absent from older versions keep their current values. A failure part-way returns
        // false with the earlier fields already assigned.
        BinaryReader reader = new BinaryReader(Stream);

        // Version number.
        int version = reader.ReadInt32();
        // User positioning.
        UserPositioning = reader.ReadBoolean();
        // Is it added?
        AddElem = reader.ReadBoolean();
        // Draw pulled bars
        DrawPulledBars = reader.ReadBoolean();
        // Element name.
        ElementName = reader.ReadString();
        // Position.
        Position = reader.ReadString();
        // Quantity.
        ElementQuantity = reader.ReadInt32();
        // Local axis.
        AxisVertical = reader.ReadString();
        AxisHorizontal = reader.ReadString();
        // Culture info.
        CultureInfoName = reader.ReadString();

        // In version 2 ASD information is present.
        if(version > 1)
        {
          // ASD version info.
          ASDVersion = reader.ReadString();
          ASDType = reader.ReadString();
          ASDTemplate = reader.ReadString();
        }

        // In version 3 drawing "formwork only" is written.
        if(version > 2)
          DrawFormworkOnly = reader.ReadBoolean();

        return true;
      }
      catch
      {
        return false;
      }
    }

  } // RCADDrawingData

  public class Settings
  {
    /// <summary>
    /// Each instance builds its own copy of this list.
    /// </summary>
    public string[] SupportedRCADVersions = new string[]
    {
        "7.1.engine",
        "7.2"
    };
  }
}
