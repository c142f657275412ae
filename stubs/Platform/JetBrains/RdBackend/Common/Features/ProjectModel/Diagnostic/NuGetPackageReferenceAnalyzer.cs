// Stand-in for the vendor platform's NuGetPackageReferenceAnalyzer: finds the packages that a project
// references more than once.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Platform.MsBuildHost.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic
{
  public static class NuGetPackageReferenceAnalyzer
  {
    /// <summary>The package references grouped by package id (ignoring case), each group of two or more in the project file's order.</summary>
    public static IEnumerable<IList<MsBuildProjectItem>> CollectDuplicatedPackageReference(IEnumerable<MsBuildProjectItem> packageReferences) =>
      packageReferences.GroupBy(item => item.EvaluatedInclude, StringComparer.OrdinalIgnoreCase).Where(group => group.Count() > 1).Select(group => (IList<MsBuildProjectItem>)group.ToList()).ToList();
  }
}
