/*
 * Reports a load diagnostic for MSBuild targets files whose name begins with Xamarin, ignoring
 * case. The diagnostic tells the user the Xamarin SDK is missing and links to settings for
 * installing it or changing the toolset. Other paths get an empty collection.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.RdBackend.Common.Features.BackgroundTasks;
using JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic.TargetAnalyzers;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin
{
  [ShellComponent]
  public class XamarinTargetsAnalyzer : IMsBuildTargetsAnalyzer
  {
    public ICollection<ILoadDiagnostic> CollectDiagnostic(FileSystemPath path)
    {
      if (path.Name.StartsWith("Xamarin", StringComparison.OrdinalIgnoreCase))
      {
        // Each match returns the same shared diagnostic instance inside a new one-element array.
        return new[] {XamarinSdkNotFoundDiagnostic.Instance};
      }

      return EmptyList<ILoadDiagnostic>.Instance;
    }

    /// <summary>
    /// The private constructor and static Instance keep one message object, whose text embeds two
    /// settings links built by the notification helper.
    /// </summary>
    private class XamarinSdkNotFoundDiagnostic : LoadDiagnosticMessage
    {
      public static readonly XamarinSdkNotFoundDiagnostic Instance = new XamarinSdkNotFoundDiagnostic();

      private XamarinSdkNotFoundDiagnostic()
        : base("Xamarin SDK was not found",
          "Rider was unable to find Xamarin SDK on this machine. Xamarin-based projects will not be loaded. Please " +
          RiderContextNotificationHelper.MakeOpenSettingsLink("Environment", "install Xamarin SDK") + " or " +
          RiderContextNotificationHelper.MakeOpenSettingsLink("Toolset and Build", "change toolset") + ".")
      {
      }
    }
  }
}
