namespace App.Manifest
{
    /// <summary>
    /// One version entry of a module description.
    /// </summary>
    internal class VersionEntry
    {
    }
}
