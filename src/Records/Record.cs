/*
 * Mutable data holder grouping text fields, an untyped payload and three independent flags.
 */
namespace Records
{
    internal class Record
    {
        public string Title;

        public string Description;

        /// <summary>
        /// Typed as object, so readers must cast it.
        /// </summary>
        public object Payload;

        public bool IsActive;

        public bool IsVisible;

        public bool IsLocked;

        public string Category;

        public string Author;
    }
}
