using System.Collections.Generic;
using System.IO;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using Microsoft.CodeAnalysis;
using Mono.Debugger.Soft;
using Mono.Debugging.Client.AppDomainsInfo;

namespace Mono.Debugging.Soft.SoftDebuggerAppDomainsInfo
{
  /// <summary>An assembly loaded into an app domain of the virtual machine, with its modules.</summary>
  public class SoftDebuggerAssemblyInfo : ObjectInfoHolder<long, ModuleMirror, SoftDebuggerModuleInfo>,
    IAssemblyInfo<AssemblyMirror, ModuleMirror>
  {
    private MetadataReferenceForRoslyn myMetadataReference;

    public SoftDebuggerAssemblyInfo(Lifetime lifetime, [NotNull] AssemblyMirror assembly) : base(lifetime)
    {
      Assembly = assembly;
      Lifetime = lifetime;
    }

    public AssemblyMirror Assembly { get; }

    public Lifetime Lifetime { get; }

    /// <summary>Read from the assembly's file, when the debugger sees it.</summary>
    public MetadataReferenceForRoslyn MetadataReferenceForRoslyn =>
      myMetadataReference ??= Assembly.Location is { } location && File.Exists(location)
        ? new MetadataReferenceForRoslyn(MetadataReference.CreateFromFile(location))
        : null;

    protected override long GetKey(ModuleMirror obj) => obj.Id;

    protected override SoftDebuggerModuleInfo CreateObjectInfo(Lifetime lifetime, ModuleMirror obj) => new(lifetime, obj);

    [NotNull]
    public SoftDebuggerModuleInfo GetOrCreateModuleInfo([NotNull] ModuleMirror module) => GetOrCreateObjectInfo(module);

    [CanBeNull]
    public SoftDebuggerModuleInfo TryGetModuleInfo([NotNull] ModuleMirror module) => TryGetObjectInfo(module);

    public bool RemoveModuleInfo([NotNull] ModuleMirror module) => RemoveObjectInfo(module);

    [NotNull]
    public IEnumerable<SoftDebuggerModuleInfo> GetAllModules() => GetAllObjectsInfo();

    IEnumerable<IModuleInfo<ModuleMirror>> IAssemblyInfo<AssemblyMirror, ModuleMirror>.GetAllModules() => GetAllModules();
  }
}
