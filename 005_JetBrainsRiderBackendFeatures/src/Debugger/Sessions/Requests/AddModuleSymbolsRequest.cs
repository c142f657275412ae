/*
 * Debugger session request that carries a module's `Mvid` and the location of symbols to add for
 * that module.
 */
using System;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.Debugger.Sessions.Requests
{
  internal class AddModuleSymbolsRequest : IDebuggerSessionRequest
  {
    public Guid Mvid { get; }

    [NotNull]
    public string SymbolsLocation { get; }

    public AddModuleSymbolsRequest(Guid mvid, [NotNull] string symbolsLocation)
    {
      Mvid = mvid;
      SymbolsLocation = symbolsLocation;
    }
  }
}
