using System.Collections.Generic;
using System.Linq;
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

    /// <summary>The assembly's file (its manifest module's) as the C# compiler references it; null for an assembly loaded from memory.</summary>
    public MetadataReferenceForRoslyn MetadataReferenceForRoslyn =>
      myMetadataReference ??= GetAllModules().Select(x => x.Location).FirstOrDefault(x => x != null && x.ExistsFile) is { } location
        ? new MetadataReferenceForRoslyn(Microsoft.CodeAnalysis.MetadataReference.CreateFromFile(location.FullPath))
        : null;

    private MetadataReferenceForRoslyn myMetadataReference;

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
