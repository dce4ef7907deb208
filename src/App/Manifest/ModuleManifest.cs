/*
 * Holds the values of one module manifest as plain public fields, with no logic of its own.
 */
using System.Collections.Generic;
using REX.Drawing;
using App.Manifest.Keys;

namespace App.Manifest
{
    internal class ModuleManifest
    {
        public string RcadDirectory;
        public string Templates;
        public bool HasTemplate;
        public bool HasModules;
        public bool HasModule;
        public string Run;
        public string Context;
        public string Name;
        /// <summary>
        /// Drawing data and the version list start as new objects, so a new manifest holds neither
        /// as null.
        /// </summary>
        public RCADDrawingData DrawingData = new RCADDrawingData();
        internal List<VersionEntry> Versions = new List<VersionEntry>();
    }
}
