// Stand-in for the DReinfBeam module's string resources (Resources.Strings.RCADTXT).
namespace DReinfBeam.Resources.Strings
{
    internal static class RCADTXT
    {
        private static System.Resources.ResourceManager resourceManager;

        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new System.Resources.ResourceManager("DReinfBeam.Resources.Strings.RCADTXT", typeof(RCADTXT).Assembly);
                return resourceManager;
            }
        }
    }
}
