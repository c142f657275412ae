// Stand-in for the vendor platform's ITypeDebugInfoProviderOnHost: a solution component that gives a
// debugger worker the debug data of code that has no symbols of its own (a source file the IDE made,
// or a type of a loaded module by its token).
using System;
using System.Threading.Tasks;
using JetBrains.MelbeTra.Feature.Services.ExternalSource;

namespace JetBrains.Debugger.Host
{
  public interface ITypeDebugInfoProviderOnHost<TData>
  {
    IDebugInfoResult<TData> GetTypeDebugInfoAndMvidForDocument(string documentPath, ExternalSymbolsType symbolsType);
    Task<IDebugInfoResult<TData>> GetTypeDebugInfoAndMvidForTokenAsync(long sessionId, Guid mvid, uint token, ExternalSymbolsType symbolsType);
  }
}
