using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Client.AppDomainsInfo;

namespace Mono.Debugging.Win32.CorAppDomainsInfo
{
  /// <summary>An assembly loaded into an app domain of the debuggee, with its modules.</summary>
  public class CorAssemblyInfo : ObjectInfoHolder<ICorDebugModule, ICorDebugModule, CorModuleInfo>, IAssemblyInfo<ICorDebugAssembly, ICorDebugModule>
  {
    private readonly MetadataLoader myMetadataLoader;

    public CorAssemblyInfo(Lifetime lifetime, [NotNull] ICorDebugAssembly assembly, [NotNull] MetadataLoader metadataLoader) : base(lifetime)
    {
      Assembly = assembly;
      myMetadataLoader = metadataLoader;
    }

    public ICorDebugAssembly Assembly { get; }

    /// <summary>The debugger compiles no expressions against the assemblies of this runtime's debuggee.</summary>
    public MetadataReferenceForRoslyn MetadataReferenceForRoslyn => null;

    protected override ICorDebugModule GetKey(ICorDebugModule obj) => obj;

    protected override CorModuleInfo CreateObjectInfo(Lifetime lifetime, ICorDebugModule obj) => new(lifetime, obj, myMetadataLoader);

    [NotNull]
    public CorModuleInfo GetOrCreateModuleInfo([NotNull] ICorDebugModule module) => GetOrCreateObjectInfo(module);

    public bool RemoveModuleInfo([NotNull] ICorDebugModule module) => RemoveObjectInfo(module);

    [NotNull]
    public IEnumerable<CorModuleInfo> GetAllModules() => GetAllObjectsInfo();

    IEnumerable<IModuleInfo<ICorDebugModule>> IAssemblyInfo<ICorDebugAssembly, ICorDebugModule>.GetAllModules() => GetAllModules();
  }
}
