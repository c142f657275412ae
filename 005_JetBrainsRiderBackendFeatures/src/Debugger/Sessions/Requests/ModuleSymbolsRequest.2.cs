/*
 * Carries a debugger session request to add or remove the symbols at a location for the module
 * identified by its MVID; SymbolsLocation must not be null.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;

namespace JetBrains.Rider.Backend.Features.Debugger.Sessions.Requests
{
  internal class ModuleSymbolsRequest : IDebuggerSessionRequest
  {
    public Guid Mvid { get; }
    [NotNull] public string SymbolsLocation { get; }
    public AddRemove AddRemove { get; }

    public ModuleSymbolsRequest(Guid mvid, [NotNull] string symbolsLocation, AddRemove addRemove)
    {
      Mvid = mvid;
      SymbolsLocation = symbolsLocation;
      AddRemove = addRemove;
    }
  }
}
