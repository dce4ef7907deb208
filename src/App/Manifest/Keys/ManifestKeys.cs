/*
 * Gathers the manifest's key strings, such as those for templates, modules, run and version, as
 * compile-time constants.
 */
namespace App.Manifest.Keys
{
    /// <summary>
    /// Const members belong to the type, so they are read as ManifestKeys.NameKey without any
    /// instance.
    /// </summary>
    internal struct ManifestKeys
    {
        public const string RcadKey = "rcad";
        public const string TemplatesKey = "templates";
        public const string TemplateKey = "template";
        public const string ModulesKey = "modules";
        public const string ModuleKey = "module";
        public const string RunKey = "run";
        public const string ContextKey = "context";
        public const string RegionalKey = "regional";
        public const string NameKey = "name";
        public const string VersionKey = "version";
        public const string DescriptionKey = "description";
    }
}
