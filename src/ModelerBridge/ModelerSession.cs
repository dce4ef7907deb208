/*
 * Wraps an RO3dMngr. The constructor initializes the modeler only when it is not already started.
 * Otherwise it drops the reference, so StartModeler and StopModeler then do nothing.
 */
namespace ModelerBridge
{
	internal class ModelerSession
	{
		private RO3dDataLib.RO3dMngr modelerManager;

		public ModelerSession()
		{
			this.modelerManager = new RO3dDataLib.RO3dMngrClass();
			if (!this.modelerManager.ModelerIsStarted())
			{
				this.modelerManager.ModelerInit();
			}
			else
			{
				this.modelerManager = null;
			}
		}

		~ModelerSession()
		{
			if (this.modelerManager != null)
			{
				this.modelerManager = null;
			}
		}

		public void StartModeler()
		{
			if (this.modelerManager != null)
			{
				this.modelerManager.ModelerStart();
			}
		}

		public void StopModeler()
		{
			if (this.modelerManager != null)
			{
				this.modelerManager.ModelerStop();
			}
		}
	}
}
