using System;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.MetadataAndPdb;
using Debugger.Common.PathResolution;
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

    /// <summary>The path of the module's assembly (its location).</summary>
    [CanBeNull] FileSystemPath AssemblyPath => Location;

    bool IsCorLib { get; }

    bool IsProjectOutputAssembly { get; }

    /// <summary>The module's metadata, or null when it could not be read.</summary>
    [CanBeNull] DebuggerModuleMetadata Metadata { get; }

    /// <summary>Ends when the module is unloaded or the session ends.</summary>
    JetBrains.Lifetimes.Lifetime Lifetime { get; }

    /// <summary>The reader of the module's symbols; null when they are not loaded.</summary>
    [CanBeNull] IManagedSymbolReader Reader { get; }

    /// <summary>The document of the module's symbols with the URL; null when it has none.</summary>
    [CanBeNull] IManagedSymbolDocument GetDocument([NotNull] ISymbolUrl symbolUrl);

    /// <summary>The document of the module's symbols at the user's path; null when it has none.</summary>
    [CanBeNull] IManagedSymbolDocument GetDocument([NotNull] IUserDebugPath userPath);
  }
}
