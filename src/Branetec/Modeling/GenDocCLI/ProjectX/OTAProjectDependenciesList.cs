/*
 * Holds an ordered list of IOTAProject references behind the IOTAProjectDependenciesList
 * interface. AddProject appends and allows duplicates, while RemoveProject drops only the first
 * equal entry and does nothing when none is present.
 */
using ToolsAPI = Borland.Studio.ToolsAPI;
using System.Collections.Generic;

namespace Branetec.Modeling.GenDocCLI.ProjectX
{
    internal class OTAProjectDependenciesList : ToolsAPI.IOTAProjectDependenciesList
	{
        private List<ToolsAPI.IOTAProject> dependencies = new List<ToolsAPI.IOTAProject>();
        public OTAProjectDependenciesList()         {
        }

        void ToolsAPI.IOTAProjectDependenciesList.AddProject(ToolsAPI.IOTAProject AProject) {
            dependencies.Add(AProject);
        }

        int  ToolsAPI.IOTAProjectDependenciesList.ProjectCount {
            get { return dependencies.Count; }
        }

        ToolsAPI.IOTAProject ToolsAPI.IOTAProjectDependenciesList.this[int index] {
            // Reads the list directly, so index must lie between 0 and ProjectCount - 1 or List<T>
            // throws ArgumentOutOfRangeException.
            get { return dependencies[index]; }
        }

        void ToolsAPI.IOTAProjectDependenciesList.RemoveProject(ToolsAPI.IOTAProject AProject) {
            dependencies.Remove(AProject);
        }
    }
}
