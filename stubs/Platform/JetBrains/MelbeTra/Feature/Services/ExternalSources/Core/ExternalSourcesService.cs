// Stand-in for the vendor platform's external sources service. The decompiler and the writing of a
// compiled type's sources with their sequence points are not here: it makes no debug data, so the
// debugger is told that no source of the type or file is known.
using System.Collections.Generic;
using JetBrains.Application.Progress;
using JetBrains.Metadata.Debug;
using JetBrains.MelbeTra.Feature.Services.ExternalSource;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.ExternalSources.Core
{
  [SolutionComponent]
  public class ExternalSourcesService : IExternalSourcesService
  {
    public ExtendedDebugData GetTypeDebugData(ICompiledElement element, ITaskExecutor executor, IReadOnlyCollection<IExternalSourcesProvider> providers) => null;

    public ExtendedDebugData GetSourceDebugData(FileSystemPath sourceFile, IReadOnlyCollection<IExternalSourcesProvider> providers) => null;
  }
}
