namespace App.Manifest
{
    /// <summary>
    /// One version entry of a module description (the name attribute of a version key).
    /// </summary>
    internal class VersionEntry
    {
        public string Name;
    }
}
