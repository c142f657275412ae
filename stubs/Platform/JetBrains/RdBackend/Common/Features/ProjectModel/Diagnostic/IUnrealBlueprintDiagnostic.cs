// Stand-in for the vendor platform's IUnrealBlueprintDiagnostic: a problem of a blueprint file of the
// game engine.
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic
{
  public interface IUnrealBlueprintDiagnostic : IDiagnostic
  {
    FileSystemPath Path { get; }
  }
}
