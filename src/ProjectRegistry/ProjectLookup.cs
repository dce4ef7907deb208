/*
 * Looks up stored project settings by a linear scan of the shared list, returning the first entry
 * whose id matches, or null.
 */
using System.Collections.Generic;
using ProjectStorage;

namespace ProjectRegistry
{
	internal static class ProjectLookup
	{
		public static List<ProjectSettings> Projects = new List<ProjectSettings>();
		public static bool IsReady = true;

		public static ProjectSettings FindProjectSettings(string projectId)
		{
			foreach (ProjectSettings settings in Projects)
			{
				if (settings.GetProjectId() == projectId)
				{
					return settings;
				}
			}
			return null;
		}
	}
}
