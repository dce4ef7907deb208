/*
 * Round-trips two settings classes through both of their stores, a REXContext and a MemoryStream,
 * and checks that Set copies their fields. The reinforcement settings tests cover reading from an
 * empty context, rewriting an existing entry, reading a shorter version-1 stream, and failing on a
 * cut stream or a null code. The drawing data test shows which fields each stored Version carries
 * and what a reader ends with for the others.
 */
using System.Collections.Generic;
using System.IO;
using Autodesk.REX.Framework;
using REX.Common.Robot;
using REX.Drawing;
using Xunit;

public class LibraryExchangeTests
{
    /// <summary>
    /// Fills every field, so the comparisons after a round trip show which values travelled.
    /// </summary>
    static RobotReinfSettings FilledSettings()
    {
        RobotReinfSettings s = new RobotReinfSettings();
        s.ReinfCode = "EN 1992-1-1";
        s.Levels.Add("Level 1");
        s.Indexes.Add(3);
        s.ElementNames.Add("B1");
        s.ElementIDs.Add(17);
        s.LongSteelName = "B500";
        s.LongSteelStrength = 500;
        s.IsTranSteelRibbed = false;
        s.REXdiams.Add(12);
        s.ROBOTdiams.Add(0.012);
        s.FromRobot = true;
        s.CultureInfoName = "de-DE";
        s.RsaBarSteel.Add("B500B");
        s.BarFuncDesc.Add("main");
        s.BarDbName = "BS";
        s.ShapeDbName = "BS 8666";
        s.FormworkOnly = true;
        s.ClosestDiam = true;
        return s;
    }

    [Fact]
    public void ReinforcementSettingsTravelThroughTheContext()
    {
        REXContext ctx = new REXContext();
        RobotReinfSettings read = new RobotReinfSettings();
        // Read returns false on a context that was never written to.
        Assert.False(read.Read(ref ctx));

        Assert.True(FilledSettings().Write(ref ctx));
        // After writing an empty instance and then the filled one again, the context holds one
        // reference. Write therefore replaces the earlier entry, and the last write decides what
        // Read returns.
        Assert.True(new RobotReinfSettings().Write(ref ctx));
        Assert.Single(ctx.Extension.References);
        Assert.True(FilledSettings().Write(ref ctx));

        Assert.True(read.Read(ref ctx));
        Assert.Equal("EN 1992-1-1", read.ReinfCode);
        Assert.Equal(new List<string> { "Level 1" }, read.Levels);
        Assert.Equal(new List<int> { 17 }, read.ElementIDs);
        Assert.Equal(500, read.LongSteelStrength);
        Assert.False(read.IsTranSteelRibbed);
        Assert.Equal(new List<double> { 0.012 }, read.ROBOTdiams);
        Assert.Equal("de-DE", read.CultureInfoName);
        Assert.Equal(new List<string> { "B500B" }, read.RsaBarSteel);
        Assert.Equal("BS 8666", read.ShapeDbName);
        Assert.True(read.FormworkOnly);
        Assert.False(read.ClosestDiam);
    }

    [Fact]
    public void ReinforcementSettingsSetAndVersionGate()
    {
        RobotReinfSettings copy = new RobotReinfSettings();
        // Set copies another instance's fields into this one.
        copy.Set(FilledSettings());
        Assert.Equal("BS", copy.BarDbName);
        Assert.Equal(new List<string> { "main" }, copy.BarFuncDesc);
        Assert.False(copy.ClosestDiam);

        // A version-1 writer ends before the version-2 block (here eight empty lists, two empty names and a flag).
        RobotReinfSettings writer = new RobotReinfSettings();
        writer.Version = 1;
        writer.ReinfCode = "ACI 318";
        MemoryStream written = new MemoryStream();
        Assert.True(writer.Write(ref written));
        // Cutting the last 35 bytes leaves the stream a version-1 writer produces. The count holds
        // only while the version-2 block keeps the layout described above.
        MemoryStream old = new MemoryStream(written.ToArray(), 0, (int)written.Length - 35);
        // Reading into a filled instance overwrites ReinfCode. BarDbName and RsaBarSteel, which
        // sit in the version-2 block, keep their earlier values, so Read leaves fields that are
        // absent from the stream untouched.
        RobotReinfSettings read = FilledSettings();
        Assert.True(read.Read(ref old));
        Assert.Equal("ACI 318", read.ReinfCode);
        Assert.Equal("BS", read.BarDbName);
        Assert.Equal(new List<string> { "B500B" }, read.RsaBarSteel);

        MemoryStream stream = new MemoryStream();
        Assert.True(FilledSettings().Write(ref stream));

        MemoryStream cut = new MemoryStream(stream.ToArray(), 0, (int)stream.Length - 1);
        // With the stream one byte short, Read returns false.
        Assert.False(new RobotReinfSettings().Read(ref cut));
        RobotReinfSettings broken = new RobotReinfSettings();
        broken.ReinfCode = null;
        MemoryStream unused = new MemoryStream();
        // A null ReinfCode makes Write return false.
        Assert.False(broken.Write(ref unused));
    }

    [Fact]
    public void DrawingDataTravelsThroughTheContextAndHonoursStoredVersion()
    {
        RCADDrawingData data = new RCADDrawingData();
        data.UserPositioning = true;
        data.ElementName = "B1";
        data.ElementQuantity = 3;
        data.AxisVertical = "C";
        data.ASDType = "other";
        data.ASDTemplate = "t.dwt";
        data.DrawFormworkOnly = true;
        data.DrawReinforcement = false;

        REXContext ctx = new REXContext();
        RCADDrawingData read = new RCADDrawingData();
        // As with the reinforcement settings, Read on an empty context returns false.
        Assert.False(read.Read(ref ctx));
        Assert.True(data.Write(ref ctx));
        Assert.True(read.Read(ref ctx));
        Assert.True(read.UserPositioning);
        Assert.Equal("B1", read.ElementName);
        Assert.Equal(3, read.ElementQuantity);
        Assert.Equal("C", read.AxisVertical);
        Assert.Equal("t.dwt", read.ASDTemplate);
        Assert.True(read.DrawFormworkOnly);
        Assert.True(read.DrawReinforcement);

        RCADDrawingData copy = new RCADDrawingData();
        copy.Set(data);
        Assert.Equal("other", copy.ASDType);
        Assert.True(copy.DrawReinforcement);

        // Version decides what Write puts in the stream, and a new reader copes with a version-1
        // stream.
        data.Version = 1;
        MemoryStream v1 = new MemoryStream();
        Assert.True(data.Write(ref v1));
        RCADDrawingData fromV1 = new RCADDrawingData();
        // The stream is not rewound after Write, yet Read succeeds.
        Assert.True(fromV1.Read(ref v1));
        Assert.Equal("B1", fromV1.ElementName);
        // A version-1 stream does not carry ASDType or DrawFormworkOnly, so the reader ends with
        // rbcr and false.
        Assert.Equal("rbcr", fromV1.ASDType);
        Assert.False(fromV1.DrawFormworkOnly);

        data.Version = 2;
        MemoryStream v2 = new MemoryStream();
        Assert.True(data.Write(ref v2));
        RCADDrawingData fromV2 = new RCADDrawingData();
        Assert.True(fromV2.Read(ref v2));
        // Version 2 adds ASDType, but DrawFormworkOnly still reads false, so it is stored only
        // from a later version.
        Assert.Equal("other", fromV2.ASDType);
        Assert.False(fromV2.DrawFormworkOnly);
    }
}
