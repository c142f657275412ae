/*
 * Builds the project-template parameter that lets the user pick a target Android API level, and
 * derives other template values from that choice. CreateContent first looks for MonoAndroid target
 * frameworks, then for installed Android SDKs matching them. When either is missing, it returns an
 * invalid-parameter node that carries a message, a settings link and the expansion of the
 * remaining parameters as a fallback. Otherwise it offers one option per installed API, each with
 * its own copy of the context holding the chosen level. The auto-parameter components read that
 * level back under ParameterName and map it to a framework version, library versions and a
 * support-packages flag.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Application.Platform;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util;


namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.Templates
{
  public class AndroidApiParameter : DotNetTemplateParameter
  {
    /// <summary>
    /// Key shared with the auto parameters below, which look up the chosen API level in the
    /// template parameter dictionary under this name.
    /// </summary>
    public const string ParameterName = "TargetAndroidAPI";

    private readonly JetBrains.RdBackend.Common.Features.Toolset.RiderApplicationRuntime myRuntime;
    private readonly JetBrains.ProjectModel.NuGet.TargetFrameworks.RiderTargetFrameworkProvider myTargetFrameworkProvider;
    private readonly AndroidSdkProvider myAndroidSdkProvider;

    public AndroidApiParameter(JetBrains.RdBackend.Common.Features.Toolset.RiderApplicationRuntime runtime,
      JetBrains.ProjectModel.NuGet.TargetFrameworks.RiderTargetFrameworkProvider targetFrameworkProvider,
      AndroidSdkProvider androidSdkProvider)
      : base(ParameterName, Strings.TargetAndroidAPI_Text, Strings.TargetAndroidAPIForTheProjectYouCan_ToolTip)
    {
      myRuntime = runtime;
      myTargetFrameworkProvider = targetFrameworkProvider;
      myAndroidSdkProvider = androidSdkProvider;
    }

    public override RdProjectTemplateContent CreateContent(DotNetProjectTemplateExpander expander,
      IDotNetTemplateContentFactory factory, int index, IDictionary<string, string> context)
    {
      // Templates that don't declare this parameter skip it: expansion goes straight on with the
      // next parameter index and the unchanged context.
      if (expander.TemplateInfo.GetParameter(Name) == null)
        return factory.CreateNextParameters(new[] {expander}, index + 1, context);

      // An empty list of MonoAndroid frameworks is treated below as missing tooling, before any
      // Android SDK is looked at.
      var frameworkIds = myTargetFrameworkProvider.GetAvailableTargetFrameworks(includeFutures: true, platforms: JetBrains.Application.platforms.FrameworkIdentifier.MonoAndroid);
      if (frameworkIds.IsEmpty())
      {
        // Need to install and configure android
        var mono = myRuntime.GetMonoRuntime();

        // Windows => .net
        var title = !JetBrains.Util.PlatformUtil.IsRunningUnderWindows && mono == null
            ? Strings.MonoIsNotFound_Text
            : Strings.XamarinAndroidSDKIsNotFound_Text;
        // Off Windows with no Mono runtime, the title and caption point at Mono; in every other
        // case, including all Windows cases, they point at Xamarin.Android.
        var caption = !JetBrains.Util.PlatformUtil.IsRunningUnderWindows && mono == null
            ? Strings.OpenSettingsAndInstallMono_Text
            : Strings.OpenSettingsAndInstallXamarinAndroid_Text;

        // The later parameters are still expanded so that the invalid node can carry them as a
        // fallback.
        var fallback = factory.CreateNextParameters(new[] {expander}, index + 1, context);

        // On Windows the node gets only the title and the fallback, with no detail text and no
        // settings link.
        if (JetBrains.Util.PlatformUtil.RuntimePlatform == JetBrains.HabitatDetector.JetPlatform.Windows)  
          return new RdProjectTemplateInvalidParameter(Name, PresentableName, title, null, null, null, null, fallback);
        
        // When Mono exists, the detail text lists its target framework roots one per line; without
        // Mono there is no detail text.
        var error = mono != null 
          ? Strings.XamarinSDKWasNotFoundInPathsN__Text.Format(mono.GetTargetFrameworkRoots().AggregateString("\n").NON_LOCALIZABLE()) 
          : null;
        return new RdProjectTemplateInvalidParameter(Name, PresentableName, title, error,  "setting#" + JetBrains.RdBackend.Common.Features.Settings.WellKnownSettingPages.Environment, caption, null, fallback);
      }

      var sdk = myAndroidSdkProvider.GetForShell();
      // Keeps only the installed APIs that match the MonoAndroid frameworks found above.
      var availableApis = sdk.GetInstalledApi(frameworkIds);
      if (availableApis.IsEmpty())
      {
        // For the message, collects every installed API and the APIs the found frameworks support;
        // PresentString lists each set newest first.
        var allInstalled = sdk.InstalledSdks.Select(x => x.ApiInfo).ToSet();
        var needFor = AndroidApiInfo.FindByTargetFrameworkId(frameworkIds);
        // When no SDK is installed at all, the message shows only the supported list.
        var content = allInstalled.Any()
          ? Strings.InstalledAndroidSDKsN_NNSupportedAndroid_Text.Format(PresentString(allInstalled).NON_LOCALIZABLE(), PresentString(needFor).NON_LOCALIZABLE())
          : Strings.SupportedAndroidSDKsByInstalledXamarin_Text.Format(PresentString(needFor).NON_LOCALIZABLE());

        var fallback = factory.CreateNextParameters(new[] { expander }, index + 1, context);

        return new RdProjectTemplateInvalidParameter(Name, PresentableName, Strings.XamarinAndroidSDKIsNotFound_Text,
          content,
          "setting#Android",
          Strings.OpenSettingsAndInstallAndroidSDK_Text,
          null, fallback);
      }

      // Joins the presentations sorted by descending API level with newlines; for example, levels
      // 28, 30, 29 give the lines for 30, then 29, then 28.
      string PresentString(ISet<AndroidApiInfo> apis)
      {
        return apis.OrderByDescending(x => x.ApiLevel).Select(x => x.Presentation).AggregateString("\n");
      }


      var items = new List<RdProjectTemplateGroupOption>();
      // The default is the first API in availableApis' own order, which is not necessarily the
      // highest level that heads the sorted option list.
      var default_value = availableApis.First().ApiLevel.ToString();
      foreach (var api in availableApis.OrderByDescending(x => x.ApiLevel))
      {
        var value = api.ApiLevel.ToString();
        var presentationName = api.Presentation;

        // Visual Studio writes this option to all templates, not just generates custom Android.Manifest in Android-specific ones.
        // If, one day, it will be analyzed in Rider, is should be extracted to external protected variable for all templates
        // Another way is to extends protected interface in derived classes, and re-implement it
        var localContext = new Dictionary<string, string>(context);
        // Each option gets its own copy of the context, so its subtree sees its own level under
        // Name and the caller's context stays unchanged.
        localContext[Name] = value;

        // The later parameters are expanded once per option, so the expansion work grows with the
        // number of installed APIs.
        var innerExpanders = factory.CreateNextParameters(new[] {expander}, index + 1, localContext);

        items.Add(new RdProjectTemplateGroupOption(value, presentationName, null, innerExpanders));
      }

      return new RdProjectTemplateGroupParameter(Name, PresentableName, default_value, Tooltip, items);
    }
  }


  [ShellComponent]
  public class AndroidFrameworkAutoParameter : JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.IProjectTemplateAutoParameter
  {
    /// <summary>
    /// Maps the stored API level to its ProjectFileVersion; the result is null when no
    /// AndroidApiInfo matches the level.
    /// </summary>
    public string Name => "MonoAndroidFramework";
    public string GetValue(JetBrains.Util.FileSystemPath directory, Dictionary<string, string> parameters)
    {
      return AndroidApiInfo.FindByApiLevel(parameters.GetValueSafe(AndroidApiParameter.ParameterName))?.ProjectFileVersion;
    }
  }

  [ShellComponent]
  public class AndroidSupportLibVersionAutoParameter : JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.IProjectTemplateAutoParameter
  {
    public string Name => "SupportLibVersion";
    public string GetValue(JetBrains.Util.FileSystemPath directory, Dictionary<string, string> parameters)
    {
      var sdk = AndroidApiInfo.FindByApiLevel(parameters.GetValueSafe(AndroidApiParameter.ParameterName));
      if (sdk == null)
        return null;
      
      // The thresholds are checked from the highest down and the first match wins; for example,
      // 7.1 fails 8.0 and gets the 7.0 value, and anything below 4.1 falls through to the last
      // value.
      if (sdk.Version >= new System.Version(8, 0))
        return "28.0.0.3";
      if (sdk.Version >= new System.Version(7, 0))
        return "25.4.0.2";
      if (sdk.Version >= new System.Version(4, 1))
        return "23.4.0.1";

      return "22.0.0";
    }
  }

  [ShellComponent]
  public class AndroidIncludeSupportPackagesAutoParameter : JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.IProjectTemplateAutoParameter
  {
    public string Name => "IncludeAndroidSupportPackages";
    public string GetValue(JetBrains.Util.FileSystemPath directory, Dictionary<string, string> parameters)
    {
      var sdk = AndroidApiInfo.FindByApiLevel(parameters.GetValueSafe(AndroidApiParameter.ParameterName));
      // Support packages are turned off from Android version 9.0 up; a level with no match keeps
      // them on.
      if (sdk != null && sdk.Version >= new System.Version(9, 0))
        return "false";

      return "true";
    }
  }

  [ShellComponent]
  public class AndroidWearLibVersionAutoParameter : JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.IProjectTemplateAutoParameter
  {
    public string Name => "WearLibVersion";
    public string GetValue(JetBrains.Util.FileSystemPath directory, Dictionary<string, string> parameters)
    {
      var sdk = AndroidApiInfo.FindByApiLevel(parameters.GetValueSafe(AndroidApiParameter.ParameterName));
      if (sdk == null)
        return null;

      // Only the major version counts here, unlike the full version comparisons above; for
      // example, 7.1 has major 7 and gets the middle value.
      if (sdk.Version.Major >= 8)
        return "2.2.0";

      if (sdk.Version.Major >= 5)
        return "2.0.1.1";

      return "1.0.4";
    }
  }
}
