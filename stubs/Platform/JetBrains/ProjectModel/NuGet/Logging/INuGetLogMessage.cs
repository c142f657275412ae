// Stand-in for the vendor platform's INuGetLogMessage: a line of the NuGet log.
using System;

namespace JetBrains.ProjectModel.NuGet.Logging
{
  public interface INuGetLogMessage
  {
    DateTimeOffset Timestamp { get; }
    NuGetLogContext Context { get; }
    NuGetLogLevel Level { get; }
    string Text { get; }
  }
}
