// Stand-in for the DReinfColumn module's string resources (Resources.Strings.RCADTXT).
namespace DReinfColumn.Resources.Strings
{
    internal static class RCADTXT
    {
        private static System.Resources.ResourceManager resourceManager;

        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new System.Resources.ResourceManager("DReinfColumn.Resources.Strings.RCADTXT", typeof(RCADTXT).Assembly);
                return resourceManager;
            }
        }
    }
}
