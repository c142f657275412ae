// Stand-in for the vendor platform's DuplicateReferencesAnalyzer: the diagnostic of a project that
// references the same assembly more than once.
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic
{
  public static class DuplicateReferencesAnalyzer
  {
    public sealed class DuplicateReferenceData
    {
      public DuplicateReferenceData(string reference, int count, int packageCount)
      {
        Reference = reference;
        Count = count;
        PackageCount = packageCount;
      }

      public string Reference { get; }
      public int Count { get; }
      /// <summary>How many of the references come from packages.</summary>
      public int PackageCount { get; }
    }

    public class DuplicateReferencesDiagnostic : ProjectLoadWarning
    {
      public DuplicateReferencesDiagnostic(IProjectMark projectMark, IEnumerable<DuplicateReferenceData> duplicates)
        : base(projectMark, $"Project '{projectMark.Name}' references these more than once:\n" +
          string.Join("\n", duplicates.Select(d => $"{d.Reference}: {d.Count} times, {d.PackageCount} of them from packages")))
      {
      }
    }
  }
}
