// Stand-in for the vendor platform's IExternalSourcesService: makes the debug data (documents and
// sequence points) of a compiled type, or of a source file that it made, from the sources that
// the providers give.
using System.Collections.Generic;
using JetBrains.Application.Progress;
using JetBrains.Metadata.Debug;
using JetBrains.MelbeTra.Feature.Services.ExternalSource;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.ExternalSources.Core
{
  public interface IExternalSourcesService
  {
    ExtendedDebugData GetTypeDebugData(ICompiledElement element, ITaskExecutor executor, IReadOnlyCollection<IExternalSourcesProvider> providers);
    ExtendedDebugData GetSourceDebugData(FileSystemPath sourceFile, IReadOnlyCollection<IExternalSourcesProvider> providers);
  }
}
