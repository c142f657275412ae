/*
 * Warns once when the solution's MSBuild is older than the minimum its .NET SDK requires. Check
 * runs at construction and again on every toolset change until a warning has been shown. It reads
 * the minimum from the SDK's minimumMSBuildVersion file and reads MSBuild's assembly version from
 * its executable's metadata. It posts a notification only when the MSBuild version is lower, and
 * any missing piece ends the check without a message.
 */
using System;
using System.Collections.Generic;
using JetBrains.ActionManagement;
using JetBrains.Application.platforms;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.Rider.Model.Notifications;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Toolset
{
  [SolutionComponent]
  public class MsBuildAndDotNetCoreCompatibilityChecker
  {
    private readonly RiderSolutionToolset mySolutionToolset;
    private readonly NotificationsModel myNotificationsModel;
    /// <summary>
    /// Set only after a notification is posted; once it is true, toolset changes no longer trigger
    /// Check.
    /// </summary>
    private bool myAlreadyShown;

    public MsBuildAndDotNetCoreCompatibilityChecker(Lifetime lifetime, RiderSolutionToolset riderSolutionToolset, 
      NotificationsModel notificationsModel)
    {
      mySolutionToolset = riderSolutionToolset;
      myNotificationsModel = notificationsModel;
      mySolutionToolset.Changed.Advise(lifetime, _ =>
      {
        if (myAlreadyShown)
          return;
        Check();
      });
      Check();
    }

    public void Check()
    {
      var buildTool = mySolutionToolset.GetBuildTool();
      if (buildTool == null)
        return;

      var dotNetToolset = mySolutionToolset.GetDotNetCoreToolset();
      DotNetCoreSdk? sdk = dotNetToolset?.Sdk;
      if (sdk == null)
        return;

      var sdkDirectory = dotNetToolset.Cli.GetSdkDirectory(sdk);
      var minimumMsBuildVersion = sdkDirectory / "minimumMSBuildVersion";
      
      // Without an absolute path to an existing file there is no minimum to compare against.
      if (!minimumMsBuildVersion.IsAbsolute || !minimumMsBuildVersion.ExistsFile)
        return;
      
      if(!Version.TryParse(minimumMsBuildVersion.ReadAllText2().Text, out Version? dotNetMinVersion))
        return;

      // The loader is disposed at the end of Check, after the version has been read from the
      // loaded assembly.
      using var metadataLoader = new MetadataLoader();
      var metadataAssembly = metadataLoader.TryLoadFrom(buildTool.ExePath, JetFunc<AssemblyNameInfo>.False);
      if (metadataAssembly == null)
        return;

      var msBuildVersion = BuildToolUtils.GetAssemblyVersion(metadataAssembly, Logger.GetLogger<MsBuildAndDotNetCoreCompatibilityChecker>());
      if (msBuildVersion == null)
        return;

      // For example, a minimum of 16.8.0 against MSBuild 16.7.0 falls through to the warning,
      // while MSBuild 16.8.0 or later returns here.
      if (msBuildVersion >= dotNetMinVersion)
        return;

      string message = $"DotNet SDK {sdk.Version} requires MsBuild {dotNetMinVersion} or above. Current MsBuild is {msBuildVersion}.";
      NotificationModel notification = new NotificationModel("Toolset Compatibility Issue", message, true, RdNotificationEntryType.WARN,
        new List<NotificationHyperlink>());
      myNotificationsModel.Notification(notification);
      myAlreadyShown = true;
    }
  }
}
