/*
 * Debugger session request to load symbols for the module with the given `Mvid`, optionally
 * downloading its PDB.
 */
using System;

namespace JetBrains.Rider.Backend.Features.Debugger.Sessions.Requests
{
  internal class LoadModuleSymbolsRequest : IDebuggerSessionRequest
  {
    public LoadModuleSymbolsRequest(Guid mvid, bool downloadPdb)
    {
      Mvid = mvid;
      DownloadPdb = downloadPdb;
    }

    public Guid Mvid { get; }

    public bool DownloadPdb { get; }
  }
}
