/*
 * Reports a missing Xamarin SDK for a path whose file name starts with "Xamarin", ignoring case;
 * other paths yield null.
 */
using System;
using JetBrains.Application;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic.Components.ProjectImportsValidator;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.Diagnostics
{
  [ShellComponent]
  public class XamarinTargetsAnalyzer : IAnalyzer
  {
    public ProjectLoadDiagnostic Validate(IProjectMark projectMark, VirtualFileSystemPath path)
    {
      // For example "xamarin.Android.CSharp.targets" matches, because the comparison is ordinal
      // and ignores case.
      if (path.Name.StartsWith("Xamarin", StringComparison.OrdinalIgnoreCase))
        return new XamarinSdkNotFoundDiagnostic(projectMark);
      return null;
    }
  }
}
