// Stand-in for the vendor platform's IPlatformManager: the compile platforms (reference-assembly
// folders) known to the application, found by the platforms providers.
using System.Collections.Generic;
using JetBrains.DataFlow;

namespace JetBrains.ProjectModel.Platforms
{
  public interface IPlatformManager
  {
    IReadOnlyList<CompilePlatform> AllPlatforms { get; }
    ISimpleSignal Changed { get; }
    /// <summary>Forgets the platforms found, so that the providers are asked again, and tells of it.</summary>
    void Invalidate();
  }
}
