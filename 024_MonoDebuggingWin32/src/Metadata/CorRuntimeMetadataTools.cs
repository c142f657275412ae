/*
 * Answers metadata questions about a stack frame: which metadata method it is running, which
 * namespace imports its PDB symbols make visible, and which namespaces the core library declares.
 * Each query goes from the frame's function to its module, then to the per-module info from the
 * app-domains manager. When metadata, symbols or the core library module are missing, it returns
 * null or an empty set.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using Debugger.Common;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.Utils;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.ModuleSymbols;
using Mono.Debugging.Tools;
using Mono.Debugging.Utils;
using Mono.Debugging.Win32.CorAppDomainsInfo;

namespace Mono.Debugging.Win32.Metadata
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorRuntimeMetadataTools : IRuntimeMetadataTools<IMetadataMethod>
  {
    private readonly CorAppDomainsManager myAppDomainsManager;
    private readonly IModuleMetadataStorage myMetadataStorage;
    [NotNull]
    private readonly CorDebuggerSession myDebuggerSession;

    public CorRuntimeMetadataTools([NotNull] CorAppDomainsManager appDomainsManager, [NotNull] IModuleMetadataStorage metadataStorage, [NotNull] CorDebuggerSession debuggerSession)
    {
      myAppDomainsManager = appDomainsManager;
      myMetadataStorage = metadataStorage;
      myDebuggerSession = debuggerSession;
    }

    public IMetadataMethod GetCurrentMetadataMethod(IStackFrame stackFrame)
    {
      // Resolves the frame's function token against its module's metadata assembly; returns null
      // when the module has no loaded metadata or the token maps to no method.
      var function = stackFrame.GetFunction();
      var methodToken = function.GetToken();
      var module = function.GetModule();

      var moduleInfo = myDebuggerSession.AppDomainsManager.GetOrCreateModuleInfo(module);
      var metadataAssemblyInternals = moduleInfo.Metadata?.MetadataAssembly?.Internals;
      if (metadataAssemblyInternals is null)
      {
        return null;
      }

      return metadataAssemblyInternals.GetMethodFromToken(methodToken)?.Method;
    }

    public ISet<IManagedImport> GetAvailableImports(IStackFrame stackFrame)
    {
      uint methodToken = stackFrame.GetFunction().GetToken();
      ICorDebugModule module = stackFrame.GetFunction().GetModule();
      var info = myAppDomainsManager.GetOrCreateModuleInfo(module);

      // Only PDB-sourced symbols are consulted; a method without them yields an empty import set.
      var methodSymbol = info.Symbols.GetMethod(methodToken, SymbolsSourceType.PdbFile);
      if (methodSymbol is null)
      {
        return JetBrains.Util.EmptySet<IManagedImport>.Instance;
      }

      var assemblyMetadata = info.Metadata?.MetadataAssembly?.Internals;
      // Without assembly metadata the imports come straight from the symbols; with it,
      // MetadataUtil computes them from both.
      return assemblyMetadata == null
        ? methodSymbol.GetImports()
        : MetadataUtil.GetAvailableImports(methodSymbol, assemblyMetadata);
    }

    public ISet<string> GetNamespacesFromCorLib(IStackFrame stackFrame)
    {
      var corLibModule = AppDomainsInfoUtil.GetCorLibModule(myAppDomainsManager);
      if (corLibModule is null)
      {
        return JetBrains.Util.EmptySet<string>.Instance;
      }

      var assembly = corLibModule.Metadata?.MetadataAssembly;
      // Namespace names of all core library types are gathered into a set, so repeated namespaces
      // collapse to one entry.
      return assembly?.GetTypes().Select(x => x.NamespaceName).ToSet() ?? JetBrains.Util.EmptySet<string>.Instance;
    }
  }
}
