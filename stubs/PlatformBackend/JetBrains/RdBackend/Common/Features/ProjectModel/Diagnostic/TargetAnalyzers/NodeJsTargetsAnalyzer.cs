// Stand-in for the vendor platform's NodeJsTargetsAnalyzer: the diagnostic of a project that imports
// the Node.js tools' targets, which this machine does not have.
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic.TargetAnalyzers
{
  public static class NodeJsTargetsAnalyzer
  {
    public class NodeJsTargetsDiagnostic : MissingComponentDiagnostic
    {
      public NodeJsTargetsDiagnostic(IProjectMark projectMark) : base(projectMark, "the Node.js tools' MSBuild targets")
      {
      }
    }
  }
}
