// Stand-in for the vendor platform's DecompiledSourcesExternalSourcesProvider: the decompiled code
// as a source of compiled elements (the decompiler is not here).
using JetBrains.MelbeTra.Feature.Services.ExternalSource;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.ExternalSources.MetadataViewer
{
  [SolutionComponent]
  public class DecompiledSourcesExternalSourcesProvider : IExternalSourcesProvider
  {
  }
}
