/*
 * Builds an XML snapshot of the build environment this machine can see and saves it to the given
 * path. WriteBuildTools adds, in order, Mono runtimes with their versions, .NET Core installations
 * with their SDK versions, discovered build tools, Xamarin SDKs, and Android SDK, NDK and JDK
 * paths under one "environment" root. The detected runtime lists are passed to
 * GetBuildToolEnvironmentForRuntimes, and the result drives build-tool discovery. Xamarin
 * detection then takes the discovered tools, so this order of steps has to stay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.platforms;
using JetBrains.Application.Platform;
using JetBrains.HabitatDetector;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.RdBackend.Common.Features.Runtime;
using JetBrains.Rider.Backend.Features.Settings.Xamarin;
using JetBrains.Rider.Backend.Features.Xamarin.Detect;
using JetBrains.Util;
using NuGet.Versioning;

namespace JetBrains.Rider.Backend.Features.EnvironmentAnalysis
{
  public static class EnvironmentAnalyzer
  {
    /// <summary>
    /// The document is built in memory and saved only at the end, so an exception escaping
    /// WriteBuildTools leaves no file on disk.
    /// </summary>
    public static void WriteEnvironmentToXml([NotNull] string path,
                                             [CanBeNull] IComponentContainer componentContainer = null)
    {      
      var root = new XElement("environment");
      var doc = new XDocument(root);

      WriteBuildTools(root);
      
     doc.Save(path);
    }

    private static void WriteBuildTools(XElement root)
    {
      // The same Mono list is reused later to build the build-tool environment, so it is detected
      // only once.
      var monoRuntimes = MonoRuntimeDetector.DetectWellKnownMonoRuntimes();
      
      var monoRuntimesNode = new XElement("monoRuntimes");
      root.Add(monoRuntimesNode);
      foreach (var monoRuntime in monoRuntimes)
      {
        var monoRuntimeNode = new XElement("monoRuntime", new XAttribute("path", monoRuntime.ExePath.FileAccessPath));
        monoRuntimesNode.Add(monoRuntimeNode);
        // A failing version probe is recorded as an "error" attribute on that runtime's node,
        // which already has its path, so one broken install does not stop the rest of the report.
        try
        {
          var version = ProcessOutputUtil.ExtractMonoVersion(monoRuntime.ExePath.ToNativeFileSystemPath());
          monoRuntimeNode.Add(new XAttribute("version", version));
        }
        catch (Exception e)
        {
          monoRuntimeNode.Add(new XAttribute("error", e.Message));
        }
      }

      var dotNetCoreRuntimesNode = new XElement("dotNetCoreRuntimes");
      root.Add(dotNetCoreRuntimesNode);
      // This list feeds both the SDK nodes below and the toolset environment used for build-tool
      // discovery.
      var dotNetCoreRuntimes = new DotNetCoreInstallationsDetector().DetectSdkInstallations(InteractionContext.SolutionContext);
      foreach (var runtime in dotNetCoreRuntimes)
      {
        var dotNetCoreNode = new XElement("dotNetCoreRuntime",
          new XAttribute("path", runtime.ExePath.FileAccessPath));
        dotNetCoreRuntimesNode.Add(dotNetCoreNode);
        foreach (var sdk in runtime.Sdks)
        {
          dotNetCoreNode.Add(new XElement("sdk", new XAttribute("version", sdk.Version.ToString())));
        }
      }

      var buildToolEnvironment = GetBuildToolEnvironmentForRuntimes(dotNetCoreRuntimes, monoRuntimes);
      var instance = BuildToolContainer.GetStaticInstance(true);
      var buildTools = instance.Discover(buildToolEnvironment);

      var buildToolsNode = new XElement("buildTools");
      root.Add(buildToolsNode);
      foreach (var buildTool in buildTools)
      {
        buildToolsNode.Add(
          new XElement("buildTool", new XAttribute("path", buildTool.ExePath.FileAccessPath),
            new XAttribute("version", buildTool.Version)
          ));
      }

      var xamarinSdksNode = new XElement("xamarinSdks");
      root.Add(xamarinSdksNode);

      // Xamarin SDKs are detected from the build tools discovered above, so this must run after
      // Discover.
      var xamarinSdks = XamarinSdkDetector.DetectMachineSdks(buildTools);
      foreach (var sdk in xamarinSdks)
      {
        var node = new XElement("xamarinSdk",
          new XAttribute("name", sdk.Name),
          new XAttribute("version", sdk.Version),
          new XAttribute("directory", sdk.Directory.FileAccessPath),
          new XAttribute("type", sdk.Type));
        xamarinSdksNode.Add(node);
      }
      
      // Only the Android helper depends on the OS. SDK, NDK and JDK paths all go under one
      // "android" element and are told apart by element name.
      var helper = PlatformUtil.RuntimePlatform == JetPlatform.Windows 
        ? (AndroidKitsHelper) new AndroidKitsWindowsHelper()
        : new AndroidKitsUnixHelper();

      var androidNode = new XElement("android");
      root.Add(androidNode);

      foreach (var androidSdk in helper.GetAllAndroidSdks())
      {
        var node = new XElement("sdk", new XAttribute("path", androidSdk));
        androidNode.Add(node);
      }

      foreach (var androidNdk in helper.GetAllAndroidNdks())
      {
        var node = new XElement("ndk", new XAttribute("path", androidNdk));
        androidNode.Add(node);
      }

      foreach (var jdk in helper.GetAllJdks())
      {
        var node = new XElement("jdk", new XAttribute("path", jdk));
        androidNode.Add(node);
      }
    }

    /// <summary>
    /// Each .NET Core installation with at least one SDK becomes a toolset paired with its highest
    /// SDK version, and installations without SDKs are skipped. Mono contributes only its root
    /// paths.
    /// </summary>
    public static BuildToolEnvironment GetBuildToolEnvironmentForRuntimes(List<IDotNetCoreCli> dotNetCoreRuntimes, List<MonoRuntime> monoRuntimes)
    {
      var dotNetCoreToolsets = new List<DotNetCoreToolset>();

      foreach (var dotNetCoreRuntime in dotNetCoreRuntimes)
      {
        if (dotNetCoreRuntime.Sdks.IsEmpty())
          continue;

        // For example, SDKs 6.0.100 and 7.0.200 give 7.0.200. Single expects exactly one SDK in
        // the installation to carry that maximum version.
        var maxSdkVersion = dotNetCoreRuntime.Sdks.Select(s => s.Version).Max();
        var sdk = dotNetCoreRuntime.Sdks.Single(s => s.Version == maxSdkVersion);
        dotNetCoreToolsets.Add(new DotNetCoreToolset(dotNetCoreRuntime, sdk));
      }

      // The first two arguments are an empty path and an empty list, so only the toolsets and Mono
      // root paths carry detected data.
      return BuildToolEnvironment.Create(
        VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext),
        EmptyList<VirtualFileSystemPath>.Instance,
        dotNetCoreToolsets,
        monoRuntimes.Select(x => x.RootPath).ToList());
    }
  }
}
