/*
 * Provides a temporary engine root helper and tests of the extension menu reader.
 * LibraryTempEngine creates a private folder and points REX_ENGINE_ROOT at it; on disposal it
 * restores the variable and deletes the folder, and Write places files under it. The tests feed
 * menu and localisation XML to REXManagerXML. They steer its registry conditions and shell paths
 * through values written under HKEY_CURRENT_USER and HKEY_LOCAL_MACHINE, and they delete those
 * keys in finally blocks so a failed assertion leaves no keys behind. The assembly attribute
 * applies to every test class in the assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.REX.Framework;
using Microsoft.Win32;
using REX.Common.Manager;
using Xunit;

// Tests point REX_ENGINE_ROOT at folders of their own and drive one window loop: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// An engine root of a test's own in a temporary folder, pointed at by REX_ENGINE_ROOT until disposed.
/// </summary>
sealed class LibraryTempEngine : IDisposable
{
    /// <summary>
    /// Holds the value of REX_ENGINE_ROOT from before the constructor replaced it. It is null when
    /// the variable was unset, and restoring null removes the variable again.
    /// </summary>
    readonly string previous;

    public LibraryTempEngine()
    {
        // A GUID in N format gives each instance a folder of its own.
        Root = Path.Combine(Path.GetTempPath(), "rex-lib-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Root);
        previous = Environment.GetEnvironmentVariable("REX_ENGINE_ROOT");
        Environment.SetEnvironmentVariable("REX_ENGINE_ROOT", Root);
    }

    public string Root { get; private set; }

    /// <summary>
    /// Creates any missing parent folders, writes the text and returns the full path, which the
    /// tests hand on to the reader.
    /// </summary>
    public string Write(string relativePath, string text)
    {
        string path = Path.Combine(Root, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
        return path;
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("REX_ENGINE_ROOT", previous);
        // Deletes the folder together with everything written into it.
        Directory.Delete(Root, true);
    }
}

public class LibraryManagerTests
{
    const string TestKey = @"Software\RexLibTest";

    /// <summary>
    /// The second Beams node is dropped in favour of the first, and Hidden is left out. Shown
    /// passes because its condition against Level = 7 holds. Tool finds its program through the
    /// version subkeys under SOFTWARE/RexLibTest/Tool, and ExtMod counts as external because a
    /// matching file is written under Modules.
    /// </summary>
    const string Menu = @"<?xml version=""1.0""?>
<options version=""2.5"">
  <node name=""Concrete"" tab=""TabA"" panel=""PanelA"" order=""2"">
    <node name=""Beams"" description=""Beam drawings"" tab=""TabA"" panel=""PanelA"" type=""Popup"">
      <data><data.run type=""ASSEMBLY"" path=""p"" class=""BeamApp"" assembly=""Beams"" file=""Beams.dll""/></data>
    </node>
    <node name=""Beams"" description=""second"">
      <data><data.run type=""ASSEMBLY""/></data>
    </node>
    <node name=""Hidden"" visible=""false"" condition=""registry,HKEY_CURRENT_USER,Software\RexLibTest,REG_DWORD,Level,9,&lt;"">
      <data><data.run type=""ASSEMBLY""/></data>
    </node>
    <node name=""Shown"" condition=""registry,HKEY_CURRENT_USER,Software\RexLibTest,REG_DWORD,Level,5,&lt;;other,x"">
      <data><data.run type=""ASSEMBLY""/></data>
    </node>
    <node name=""Tool"" tab=""TabA"">
      <data>
        <data.registry hkey=""HKEY_LOCAL_MACHINE"" key=""SOFTWARE/RexLibTest/Tool"" vkey=""{version}"" values=""Path""/>
        <data.run type=""PROGRAM""/>
        <data.shell program=""tool.exe""/>
      </data>
    </node>
    <node name=""ExtMod"" tab=""TabA"" panel=""PanelA"">
      <data><data.run type=""ASSEMBLY""/></data>
    </node>
  </node>
</options>";

    /// <summary>
    /// Supplies captions for TabA and PanelA and replaces the Concrete category's order of 2 with
    /// 7.
    /// </summary>
    const string Localisation = @"<?xml version=""1.0""?>
<ROXML>
  <menu>
    <tab name=""TabA"" description=""Concrete tab""/>
    <tab name=""TabA"" description=""ignored, the first caption wins""/>
    <panel name=""PanelA"" description=""Drawings""/>
    <category name=""Concrete"" order=""7"" tab=""TabA"" panel=""PanelA""/>
  </menu>
</ROXML>";

    [Fact]
    public void ReadsMenuTreeWithConditionsDuplicatesShellsAndLocalisation()
    {
        using (LibraryTempEngine engine = new LibraryTempEngine())
        {
            // The trailing separator matters because the reader joins the registry Path value and
            // tool.exe without adding one.
            string toolFolder = Path.Combine(engine.Root, "tool3") + Path.DirectorySeparatorChar;
            engine.Write("tool3/tool.exe", "x");
            engine.Write("Modules/ExtMod/ExtMod.dll", "not an assembly");
            WriteRegistry(toolFolder);
            try
            {
                string menu = engine.Write("menu.xml", Menu);
                string local = engine.Write("menu_local.xml", Localisation);
                REXManagerXML manager = new REXManagerXML();

                // A localisation file that does not exist does not make the read fail.
                Assert.True(manager.ReadExtensionsXMLData(menu, local, Path.Combine(engine.Root, "missing.xml")));

                Dictionary<string, REXManagerXMLItem> items = manager.GetItemsDictionary();
                // The keys follow the menu's order, and the second Beams node and the Hidden node
                // do not appear.
                Assert.Equal(new[] { "Concrete", "Beams", "Shown", "Tool", "ExtMod" }, items.Keys);

                REXManagerXMLCategory category = Assert.IsType<REXManagerXMLCategory>(items["Concrete"]);
                Assert.Equal(7, category.Order);
                REXManagerXMLItemExtension beams = Assert.IsType<REXManagerXMLItemExtension>(items["Beams"]);
                Assert.Equal("Beam drawings", beams.Description);
                Assert.Equal("BeamApp", beams.Class);
                Assert.Equal("Beams.dll", beams.File);
                Assert.Equal(REXManagerXMLItemType.Popup, beams.Type);
                Assert.True(beams.Visible);
                Assert.Same(category, beams.Category);
                // Tab holds the localised caption, while TabId keeps the menu's id.
                Assert.Equal("Concrete tab", beams.Tab);
                Assert.Equal("TabA", beams.TabId);
                Assert.Equal("Drawings", beams.Panel);

                REXManagerXMLItemShell tool = Assert.IsType<REXManagerXMLItemShell>(items["Tool"]);
                // ShellPath is the Path value under the 3.0 subkey plus the program name, and
                // Version is the name of that subkey.
                Assert.Equal(toolFolder + "tool.exe", tool.ShellPath);
                Assert.Equal("3.0", tool.Version);
                Assert.Equal(REXManagerXMLItemStatus.OK, tool.CheckProtection());

                REXManagerXMLItemExtension external = Assert.IsType<REXManagerXMLItemExtension>(items["ExtMod"]);
                // An item whose file is found under Modules is external. It is moved to the
                // Extensions tab and the External Extensions panel whatever its node says, and it
                // starts at ProtectionMedium.
                Assert.True(external.IsExternal);
                Assert.Equal("Extensions", external.Tab);
                Assert.Equal("External Extensions", external.Panel);
                Assert.Equal(REXManagerXMLItemStatus.ProtectionMedium, external.ProtectionState);
                // The external file holds plain text and its check gives ProtectionFailed, while
                // Beams checks OK.
                Assert.Equal(REXManagerXMLItemStatus.ProtectionFailed, external.CheckProtection());
                Assert.Equal(REXManagerXMLItemStatus.OK, beams.CheckProtection());
            }
            finally
            {
                DeleteRegistry();
            }
        }
    }

    [Fact]
    public void ChecksRegistryConditions()
    {
        REXManagerXML manager = new REXManagerXML();
        // An empty folder writes only the current-user values, Level = 7 and Edition = Pro.
        WriteRegistry("");
        try
        {
            // Splits the condition on commas into its fields: tag, hive, key, value type, value
            // name, value to compare and operator.
            Func<string, bool> check = c => manager.CheckRegistryCondition(new List<string>(c.Split(',')));
            // With Level = 7, the value 5 with < holds and with > fails, so the check reads as the
            // given value against the stored one: 5 < 7.
            Assert.True(check(@"registry,HKEY_CURRENT_USER,Software\RexLibTest,REG_DWORD,Level,5,<"));
            Assert.False(check(@"registry,HKEY_CURRENT_USER,Software\RexLibTest,REG_DWORD,Level,5,>"));
            Assert.True(check(@"registry,HKEY_CURRENT_USER,Software\RexLibTest,REG_DWORD,Level,7,="));
            Assert.True(check(@"registry,HKEY_CURRENT_USER,Software\RexLibTest,REG_SZ,Edition,Pro,="));
            // REG_SZ values compare as text, and Basic orders before Pro.
            Assert.True(check(@"registry,HKEY_CURRENT_USER,Software\RexLibTest,REG_SZ,Edition,Basic,<"));
            Assert.True(check(@"registry,HKEY_CURRENT_USER,Software\RexLibTest,REG_DWORD,Level,5,~"));
            // A condition fails when its type does not match the stored value, when the type is
            // REG_BINARY, when the value or key is missing, or when the operator is left out.
            Assert.False(check(@"registry,HKEY_CURRENT_USER,Software\RexLibTest,REG_SZ,Level,5,="));
            Assert.False(check(@"registry,HKEY_CURRENT_USER,Software\RexLibTest,REG_BINARY,Level,5,="));
            Assert.False(check(@"registry,HKEY_CURRENT_USER,Software\RexLibTest,REG_DWORD,Missing,5,<"));
            Assert.False(check(@"registry,HKEY_CURRENT_USER,Software\RexLibMissing,REG_DWORD,Level,5,<"));
            Assert.False(check(@"registry,HKEY_CURRENT_USER,Software\RexLibTest,REG_DWORD,Level,5"));

            // An item without a condition passes.
            Assert.True(manager.CheckItemCondition(new REXManagerXMLItemExtension()));
            REXManagerXMLItemExtension item = new REXManagerXMLItemExtension();
            // Conditions are separated by semicolons. The registry tag matches regardless of case,
            // and its failing check, 9 < 7, fails the whole item.
            item.Condition = @"other,x;REGISTRY,HKEY_CURRENT_USER,Software\RexLibTest,REG_DWORD,Level,9,<";
            Assert.False(manager.CheckItemCondition(item));
            // A part that is not a complete registry condition does not fail the item.
            item.Condition = @"other,x;registry";
            Assert.True(manager.CheckItemCondition(item));
        }
        finally
        {
            DeleteRegistry();
        }
    }

    [Fact]
    public void CreatePathFindsNewestInstalledVersion()
    {
        using (LibraryTempEngine engine = new LibraryTempEngine())
        {
            string old = Path.Combine(engine.Root, "v2") + Path.DirectorySeparatorChar;
            string newest = Path.Combine(engine.Root, "v10") + Path.DirectorySeparatorChar;
            engine.Write("v2/tool.exe", "x");
            engine.Write("v10/tool.exe", "x");
            try
            {
                // Versions 2.1 and 2.1.5 point at v2, 10.0 points at v10, and 11.0 points at a
                // folder with no tool.exe.
                SetMachineValue("2.1", old);
                SetMachineValue("2.1.5", old);
                SetMachineValue("10.0", newest);
                SetMachineValue("11.0", Path.Combine(engine.Root, "notinstalled") + Path.DirectorySeparatorChar);
                string version;

                // Each version subkey in turn replaces {version}. 11.0 is passed over because its
                // tool.exe does not exist, and 10.0 beats 2.1.5 as a number even though it sorts
                // lower as text.
                Assert.Equal(newest + "tool.exe", REXManagerXMLItemShell.CreatePath("HKEY_LOCAL_MACHINE", "SOFTWARE/RexLibTest/Tool", @"{version}\Setup", "Path", "tool.exe", out version));
                Assert.Equal("10.0", version);
                // When the registry key does not exist, both the path and the version come back
                // empty.
                Assert.Equal("", REXManagerXMLItemShell.CreatePath("HKEY_LOCAL_MACHINE", "SOFTWARE/RexLibTest/None", @"{version}\Setup", "Path", "tool.exe", out version));
                Assert.Equal("", version);
            }
            finally
            {
                // Passing false stops DeleteSubKeyTree from throwing when the key is already gone.
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\RexLibTest", false);
            }
        }
    }

    [Fact]
    public void ReadsXmlVersionAndValidatesModuleInfo()
    {
        using (LibraryTempEngine engine = new LibraryTempEngine())
        {
            REXManagerXML manager = new REXManagerXML();
            // The version attribute of options is read as a number, and a missing or unparsable
            // one gives 0.
            Assert.Equal(2.5, manager.ReadXMLVersion(engine.Write("menu.xml", Menu)));
            Assert.Equal(0, manager.ReadXMLVersion(engine.Write("noversion.xml", "<options/>")));
            Assert.Equal(0, manager.ReadXMLVersion(engine.Write("bad.xml", "<options version=\"x\">")));

            REXEnvironment env = new REXEnvironment(REX.Common.REXVersion.DedicatedVersionName);
            REXManagerXMLModuleInfo info = new REXManagerXMLModuleInfo();
            info.Name = "DReinfBeam";
            info.ItemID = "42";
            // ValidateInfo reports FileNotFound until Standards/DReinfBeam/DReinfBeam.dll exists
            // under the engine root. Once it does, it reports OK with either flag, even though the
            // file holds plain text.
            Assert.Equal(REXManagerXMLItemStatus.FileNotFound, info.ValidateInfo(true, env));

            engine.Write("Standards/DReinfBeam/DReinfBeam.dll", "module");
            Assert.Equal(REXManagerXMLItemStatus.OK, info.ValidateInfo(true, env));
            Assert.Equal(REXManagerXMLItemStatus.OK, info.ValidateInfo(false, env));
        }
    }

    /// <summary>
    /// Level = 7 as a DWORD and Edition = Pro are the values the condition tests compare against. A
    /// non-empty toolFolder also registers version 3.0 of the tool under HKEY_LOCAL_MACHINE.
    /// </summary>
    static void WriteRegistry(string toolFolder)
    {
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(TestKey))
        {
            key.SetValue("Level", 7, RegistryValueKind.DWord);
            key.SetValue("Edition", "Pro");
        }
        if (toolFolder != "")
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\RexLibTest\Tool\3.0"))
            {
                key.SetValue("Path", toolFolder);
            }
        }
    }

    static void SetMachineValue(string version, string folder)
    {
        // Each version gets its own subkey with a Setup child, which matches the {version}\Setup
        // pattern that CreatePath is given.
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\RexLibTest\Tool\" + version + @"\Setup"))
        {
            key.SetValue("Path", folder);
        }
    }

    static void DeleteRegistry()
    {
        // Both trees are removed, with no exception if they were never created.
        Registry.CurrentUser.DeleteSubKeyTree(TestKey, false);
        Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\RexLibTest", false);
    }
}
