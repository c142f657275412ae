using System;
using System.Collections.Generic;
using System.Linq;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.ManagedSymbols.PdbSymbols;
using Debugger.Common.MetadataAndPdb;
using Debugger.Common.PathResolution;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Util;
using Mono.Debugger.Soft;
using Mono.Debugging.Client.AppDomainsInfo;

namespace Mono.Debugging.Soft.SoftDebuggerAppDomainsInfo
{
  /// <summary>
  /// A module of the virtual machine, with the types of it that the runtime has reported loaded.
  /// Its symbols are its portable pdb's, read when they are first asked for.
  /// </summary>
  public class SoftDebuggerModuleInfo : IModuleInfo<ModuleMirror>
  {
    private readonly object myLock = new();
    private readonly Dictionary<string, List<TypeMirror>> myTypes = new();

    public SoftDebuggerModuleInfo(Lifetime lifetime, [NotNull] ModuleMirror module)
    {
      Lifetime = lifetime;
      Module = module;
      myReader = new Lazy<IManagedSymbolReader>(() => ManagedPdbSymbolReader.TryRead(Location));
    }

    private readonly Lazy<IManagedSymbolReader> myReader;

    public Lifetime Lifetime { get; }

    public ModuleMirror Module { get; }

    public Guid Mvid => Module.ModuleVersionId;

    public string Name => Module.Name;

    public FileSystemPath Location => FileSystemPath.TryParse(Module.FullyQualifiedName);

    public bool IsCorLib => Module.Assembly.Domain.Corlib.Id == Module.Assembly.Id;

    public bool IsProjectOutputAssembly => false;

    public DebuggerModuleMetadata Metadata => null;

    public IManagedSymbolReader Reader => myReader.Value;

    public IManagedSymbolDocument GetDocument(ISymbolUrl symbolUrl) => Reader?.GetDocument(symbolUrl);

    public IManagedSymbolDocument GetDocument(IUserDebugPath userPath) => Reader?.GetDocument(userPath);

    /// <summary>Records a type of the module that the runtime reported loaded.</summary>
    public void ProcessType([NotNull] TypeMirror type)
    {
      lock (myLock)
      {
        if (!myTypes.TryGetValue(type.FullName, out var types))
          myTypes[type.FullName] = types = new List<TypeMirror>();
        if (types.All(x => x.Id != type.Id))
          types.Add(type);
      }
    }

    /// <summary>The types of the module the runtime has reported loaded.</summary>
    [NotNull]
    public IReadOnlyList<TypeMirror> GetAllTypes()
    {
      lock (myLock)
        return myTypes.Values.SelectMany(x => x).ToList();
    }

    /// <summary>The loaded types of the module with the full name.</summary>
    [NotNull]
    public IReadOnlyList<TypeMirror> GetTypes([NotNull] string fullName)
    {
      lock (myLock)
        return myTypes.TryGetValue(fullName, out var types) ? types.ToList() : EmptyList<TypeMirror>.Instance;
    }
  }
}
