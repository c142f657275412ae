/*
 * Decides whether a Xamarin iOS, watchOS or tvOS project can use XAML hot reload under the default
 * session provider, checks that its build settings allow it, and supplies the entry point the
 * debugger should use. CheckConfiguration rejects any linker setting other than None, and rejects
 * iPhone-platform builds that do not pass the interpreter flag, before deferring to the base
 * Xamarin.Forms reference check. GetEntryPoint prefers the entry point read from the built output
 * assembly and falls back to UIApplication.Main(string[]). The iPhone platform test is shared by
 * the configuration check and the timeout diagnostic.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties.DotNet;
using JetBrains.ProjectModel.Properties.Managed;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Model;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Logging;
using System.Collections.Generic;
using JetBrains.Application.Threading;
using JetBrains.Debugger.Host.EntryPoints;
using JetBrains.Rider.Backend.Features.HotReload;
using JetBrains.MelbeTra.Resources.Shell;

namespace JetBrains.Rider.Backend.Features.Xamarin.HotReload;

[ShellComponent]
public class IOSHotReloadProvider : XamarinFormsHotReloadProviderBase
{
  public override bool IsApplicable(IProject project, RdHotReloadSessionProvider provider)
  {
    // Only the default session provider is accepted here, while MacHotReloadProvider answers to
    // XamarinHotReload instead.
    if (provider != RdHotReloadSessionProvider.Default)
      return false;
    
    return project.IsXamarinIOS()
           || project.IsXamarinWatchOS()
           || project.IsXamarinTVOS();
  }

  public override bool CheckConfiguration(IProject project, out string message)
  {
    var linkerSettings = project.GetRequestedMaciosProjectProperty("MtouchLink");
    // A missing MtouchLink property passes. Any other value that is not "None" (compared
    // case-insensitively), such as "SdkOnly", fails with the linker message.
    if (linkerSettings != null && !string.Equals(linkerSettings, "None", StringComparison.OrdinalIgnoreCase))
    {
      message = Strings.HotReloadDisabledDueToIOSLinkerSettings_Text;
      return false;
    }

    if (IsIPhoneConfiguration(project))
    {
      var extraArgs =
        project.GetRequestedMaciosProjectProperty("MtouchExtraArgs");
      // A null MtouchExtraArgs fails, as does one without "--interpreter" anywhere in it. A value
      // like "--interpreter --foo" passes.
      if (extraArgs == null
          || extraArgs.IndexOf("--interpreter", StringComparison.OrdinalIgnoreCase) == -1)
      {
        message = Strings.DebuggingOnAPhysicalIPhoneRequiresThe_Text;
        return false;
      }
    }

    // The base check runs only after both iOS checks pass, so their messages take precedence over
    // its result.
    return base.CheckConfiguration(project, out message);
  }

  public override List<RdEntryPointInfo> GetEntryPoint(IProject project)
  {
    // Null means the output assembly gave no usable entry point, so the fixed UIKit entry point is
    // used instead.
    var entryPoints = GetEntryPointFromAssembly(project);
    if (entryPoints != null)
      return entryPoints;
    
    var result = new List<RdEntryPointInfo>();
    result.Add(new RdEntryPointInfo("UIKit.UIApplication", "Main", new[] { "System.String[]" }));
    return result;
  }

  [CanBeNull]
  private static List<RdEntryPointInfo> GetEntryPointFromAssembly([NotNull] IProject project)
  {
    TargetFrameworkId targetFramework;
    // TargetFrameworkIds is read under a read lock. A non-Mac Catalyst iOS framework is tried
    // first, and the Mac Catalyst framework only when that lookup yields null.
    using (ReadLockCookie.Create())
      targetFramework = project.TargetFrameworkIds.SingleItem(x => x.IsXamarinIOS && !x.IsXamarinMacCatalyst) ?? 
                        project.TargetFrameworkIds.SingleItem(x => x.IsXamarinMacCatalyst);

    if (targetFramework == null)
      return null;
    var outputPath = project.GetOutputFilePath(targetFramework);
    var entryPoint = outputPath.GetEntryPoint();
    // The failure is only logged as a warning. Returning null lets GetEntryPoint fall back rather
    // than fail.
    if (entryPoint == null)
    {
      Logger.GetLogger<IOSHotReloadProvider>().Warn($"Can not extract entry point from output assembly for {project.Name}:{targetFramework} not found: {outputPath}");
      return null;
    }

    return new List<RdEntryPointInfo>() {entryPoint};

  }
  
  public override string GetTimeoutDiagnostic(IProject project)
  {
    // On the iPhone platform, a timeout is explained by the network hint; other platforms get the
    // base diagnostic.
    if (IsIPhoneConfiguration(project))
      return Strings.IPhoneShouldBeConnectedToTheSameNetwork_Text;

    return base.GetTimeoutDiagnostic(project);
  }

  private static bool IsIPhoneConfiguration(IProject project)
  {
    var buildSettings = (IManagedProjectBuildSettings) project.ProjectProperties.BuildSettings;
    // A null build settings object counts as not iPhone, and the comparison with "iPhone" is exact
    // and case-sensitive.
    return buildSettings != null && buildSettings.PlatformTarget == "iPhone";
  }
}
