// Stand-in for the vendor platform's RoslynAnalyzerDiagnosticDescriptor: a diagnostic that an
// analyzer of a project can report, as an item under the analyzer in the IDE's project view; equal
// to another of the same diagnostic id, project and target framework.
using System;
using JetBrains.ProjectModel;
using JetBrains.Roslyn.Host.Integration.Settings;
using JetBrains.Roslyn.Host.Models;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Roslyn.Host.Core.Analyzers
{
  public sealed class RoslynAnalyzerDiagnosticDescriptor : IEquatable<RoslynAnalyzerDiagnosticDescriptor>
  {
    public RoslynAnalyzerDiagnosticDescriptor(RoslynSettingsServiceSolutionLevel settings, RoslynDiagnostic diagnostic, IProject project, TargetFrameworkId targetFrameworkId)
    {
      Diagnostic = diagnostic;
      Project = project;
      TargetFrameworkId = targetFrameworkId;
    }

    public RoslynDiagnostic Diagnostic { get; }
    public IProject Project { get; }
    public TargetFrameworkId TargetFrameworkId { get; }
    public string DiagnosticId => Diagnostic.Descriptor.DiagnosticDescriptorId;

    public bool Equals(RoslynAnalyzerDiagnosticDescriptor other) =>
      other != null && DiagnosticId == other.DiagnosticId && Equals(Project, other.Project) && Equals(TargetFrameworkId, other.TargetFrameworkId);

    public override bool Equals(object obj) => Equals(obj as RoslynAnalyzerDiagnosticDescriptor);
    public override int GetHashCode() => HashCode.Combine(DiagnosticId, Project, TargetFrameworkId);
    public override string ToString() => DiagnosticId;
  }
}
