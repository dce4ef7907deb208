/*
 * Holds two double results stored as a versioned binary pair. OnSave writes PrimaryValue then
 * SecondaryValue, and OnLoad reads them in that same order.
 */
using System.IO;
using Autodesk.REX.Framework;
using REX.Common;

namespace Persistence
{
	internal class ResultsData : REXResults
	{
		public double PrimaryValue;
		public double SecondaryValue;

		public ResultsData(REXExtension Ext) : base(Ext)
		{
			VersionCurrent = 1;
		}

		protected override void OnSetDefaults(REXUnitsSystemType unitsSystem)
		{
			// Both unit systems reset to zero; any other system leaves the fields untouched.
			if (unitsSystem == REXUnitsSystemType.Metric)
			{
				PrimaryValue = 0.0;
				SecondaryValue = 0.0;
				return;
			}
			if (unitsSystem == REXUnitsSystemType.Imperial)
			{
				PrimaryValue = 0.0;
				SecondaryValue = 0.0;
			}
		}

		protected override bool OnSave(ref BinaryWriter writer)
		{
			writer.Write(PrimaryValue);
			writer.Write(SecondaryValue);
			return true;
		}

		protected override bool OnLoad(ref BinaryReader reader)
		{
			// Data saved as version 0 holds no values, so the fields keep their current contents.
			if (VersionLoaded >= 1)
			{
				PrimaryValue = reader.ReadDouble();
				SecondaryValue = reader.ReadDouble();
			}
			return true;
		}
	}
}
