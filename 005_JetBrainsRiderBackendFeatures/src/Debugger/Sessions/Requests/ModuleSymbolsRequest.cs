/*
 * Carries a debugger session request to add or remove symbols from a location for the module with
 * the given MVID.
 */
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;

namespace JetBrains.Rider.Backend.Features.Debugger.Sessions.Requests
{
    internal class ModuleSymbolsRequest : IDebuggerSessionRequest
    {
        public System.Guid Mvid { get; }
        [NotNull] public string SymbolsLocation { get; }

        public AddRemove AddRemove { get; }

        public ModuleSymbolsRequest(System.Guid mvid, [NotNull] string symbolsLocation, AddRemove addRemove)
        {
            Mvid = mvid;
            SymbolsLocation = symbolsLocation;
            AddRemove = addRemove;
        }
    }
}
