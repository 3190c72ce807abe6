/*
 * Satisfies IOTAModuleHandlerGauntletService while storing nothing: AddMember ignores its
 * arguments and returns 0, and RemoveMember does nothing.
 */
using ToolsAPI = Borland.Studio.ToolsAPI;

namespace Branetec.Modeling.GenDocCLI.ProjectX
{
    internal class FakeModuleHandlerGauntletService : ToolsAPI.IOTAModuleHandlerGauntletService
    {
        public FakeModuleHandlerGauntletService()
        {
        }

        public int AddMember(ToolsAPI.IOTAModuleHandlerGauntletMember handler, int priority) {
            return 0;
        }

        public void RemoveMember(int index) {}
    }
}
