/*
 * For a stack frame, reports the available imports and the namespaces from the core library; the
 * generic form also returns the frame's metadata method, which may be null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Debugger.Common.ManagedSymbols;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Tools
{
  public interface IRuntimeMetadataTools
  {
    [NotNull]
    ISet<IManagedImport> GetAvailableImports([NotNull] IStackFrame stackFrame);

    [NotNull]
    ISet<string> GetNamespacesFromCorLib(IStackFrame stackFrame);
  }

  public interface IRuntimeMetadataTools<TMetaMethod> : IRuntimeMetadataTools
  {
    [CanBeNull]
    TMetaMethod GetCurrentMetadataMethod(IStackFrame stackFrame);
  }
}
