// Stand-in for the 3D modeler's manager (RO3dDataLib): whether the modeler is initialised and started, process-wide.
namespace RO3dDataLib
{
    public interface RO3dMngr
    {
        bool ModelerIsStarted();
        void ModelerInit();
        void ModelerStart();
        void ModelerStop();
    }

    public class RO3dMngrClass : RO3dMngr
    {
        // One modeler per process, as the real one is a single running program.
        private static readonly object sync = new object();
        private static bool initialized;
        private static bool started;

        public bool ModelerIsStarted()
        {
            lock (sync)
            {
                return started;
            }
        }

        public void ModelerInit()
        {
            lock (sync)
            {
                initialized = true;
            }
        }

        public void ModelerStart()
        {
            lock (sync)
            {
                if (!initialized)
                {
                    throw new System.InvalidOperationException("The modeler is not initialised.");
                }
                started = true;
            }
        }

        public void ModelerStop()
        {
            lock (sync)
            {
                started = false;
            }
        }
    }
}
