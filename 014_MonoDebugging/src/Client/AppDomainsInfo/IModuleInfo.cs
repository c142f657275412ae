using System;
using Debugger.Common.MetadataAndPdb;
using JetBrains.Annotations;
using JetBrains.Util;

namespace Mono.Debugging.Client.AppDomainsInfo
{
  /// <summary>A module loaded into the debuggee.</summary>
  public interface IModuleInfo
  {
    Guid Mvid { get; }

    [NotNull] string Name { get; }

    [CanBeNull] FileSystemPath Location { get; }

    bool IsCorLib { get; }

    bool IsProjectOutputAssembly { get; }

    /// <summary>The module's metadata, or null when it could not be read.</summary>
    [CanBeNull] DebuggerModuleMetadata Metadata { get; }
  }
}
