using System;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.MetadataAndPdb;
using Debugger.Common.PathResolution;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.ModuleSymbols;

namespace Mono.Debugging.Win32.CorAppDomainsInfo
{
  /// <summary>
  /// A module of the debuggee. Its metadata is read from the module's file when it is first asked
  /// for (a module loaded from memory has none); its symbols are given when they are loaded.
  /// </summary>
  public class CorModuleInfo : IModuleInfo<ICorDebugModule>
  {
    private readonly MetadataLoader myMetadataLoader;
    private readonly Lazy<DebuggerModuleMetadata> myMetadata;

    public CorModuleInfo(Lifetime lifetime, [NotNull] ICorDebugModule module, [NotNull] MetadataLoader metadataLoader)
    {
      Lifetime = lifetime;
      Module = module;
      myMetadataLoader = metadataLoader;
      myMetadata = new Lazy<DebuggerModuleMetadata>(ReadMetadata);
    }

    /// <summary>Ends when the module is unloaded or the session ends.</summary>
    public Lifetime Lifetime { get; }

    public ICorDebugModule Module { get; }

    public Guid Mvid => Metadata?.MetadataAssembly.Mvid ?? Guid.Empty;

    public string Name => Module.GetNameSafe() ?? string.Empty;

    public FileSystemPath Location => Module.IsInMemory(out var inMemory) >= 0 && !inMemory ? FileSystemPath.TryParse(Name) : null;

    /// <summary>Whether the module is the core library of its domain (the one that defines System.Object).</summary>
    public bool IsCorLib => Metadata?.MetadataAssembly.GetTypeInfoFromQualifiedName("System.Object", true) != null;

    public bool IsProjectOutputAssembly { get; set; }

    public DebuggerModuleMetadata Metadata => myMetadata.Value;

    /// <summary>The module's symbols; null until they are loaded.</summary>
    [CanBeNull] public IModuleSymbols Symbols { get; set; }

    [CanBeNull] public IManagedSymbolReader Reader => Symbols?.Reader;

    public IManagedSymbolDocument GetDocument(ISymbolUrl symbolUrl) => Reader?.GetDocument(symbolUrl);

    public IManagedSymbolDocument GetDocument(IUserDebugPath userPath) => Reader?.GetDocument(userPath);

    [CanBeNull]
    private DebuggerModuleMetadata ReadMetadata()
    {
      var location = Location;
      if (location == null || !location.ExistsFile)
        return null;
      var assembly = myMetadataLoader.TryLoadFrom(location);
      return assembly == null ? null : new DebuggerModuleMetadata(assembly);
    }

    public override string ToString() => Name;
  }
}
