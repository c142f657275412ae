/*
 * Applies add and remove requests for module symbols to the session's module table, then
 * synchronously rescans the pdb cache for the affected assembly files.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Rider.Backend.Features.Debugger.Sessions.Requests;
using JetBrains.MelbeTra.Feature.Services.ExternalSources.Pdb.Cache;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger.Sessions
{
  internal class ModuleSymbolsRequestsProcessor
  {
    [NotNull]
    private readonly DebuggerSessionModules myModules;
    [NotNull]
    private readonly PdbCache myPdbCache;

    public ModuleSymbolsRequestsProcessor([NotNull] DebuggerSessionModules modules, [NotNull] PdbCache pdbCache)
    {
      myModules = modules;
      myPdbCache = pdbCache;
    }

    public void Process(IEnumerable<ModuleSymbolsRequest> requests)
    {
      foreach (var request in requests)
      {
        var path = FileSystemPath.TryParse(request.SymbolsLocation);
        // Requests whose location does not parse to a path are skipped without error.
        if (path.IsNullOrEmpty())
          continue;

        // Any value other than Add or Remove throws, which stops the requests that follow it in
        // the batch.
        ICollection<FileSystemPath> collection = request.AddRemove switch
        {
          AddRemove.Add => myModules.AddSymbols(request.Mvid, path),
          AddRemove.Remove => myModules.RemoveSymbols(request.Mvid, path),
          _ => throw new ArgumentOutOfRangeException()
        };
        
        // An unknown MVID yields an empty collection, so the rescan is given nothing to scan.
        myPdbCache.RescanSync(collection);
      }
    }
  }
}
