/*
 * Describes how to run a Xamarin.Android project and returns null for any other project. The
 * manifest path, package id, and resource and asset prefixes are collected as custom properties,
 * with backslashes turned into forward slashes. Each Xamarin.Android target framework gets one
 * output. An API level is derived from the version of the first MonoAndroid framework.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Xamarin;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Backend.Features.Xamarin.Android;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders.Xamarin
{
  [ShellComponent]
  public class XamarinAndroidProjectProvider : XamarinProjectProviderBase
  {
    public override RunnableProject CreateRunnableProject(IProject project, string name, string fullName, IconModel icon)
    {
      if (!project.IsXamarinAndroid()) return null;
      // The manifest property is always added, even when the optional properties below are empty.
      var androidManifestRelativePath = AndroidManifest.GetRelativePath(project);

      var customProperties = new List<CustomAttribute>
                             {
                               new CustomAttribute(ProjectCustomProperties.XamarinAndroidManifestRelativePath,
                                 NormalizeRelativePath(androidManifestRelativePath.FullPath))
                             };

      // The package id and the two prefixes are added only when they are non-empty; the package id
      // also passes through slash normalization.
      var packageIdProperty = project.GetRequestedAndroidProjectProperty("ApplicationId");
      if (StringUtil.IsNotEmpty(packageIdProperty))
        customProperties.Add(new CustomAttribute(ProjectCustomProperties.XamarinAndroidPackageId, NormalizeRelativePath(packageIdProperty)));

      var resourcePrefix = project.GetRequestedAndroidProjectProperty("MonoAndroidResourcePrefix");
      if (StringUtil.IsNotEmpty(resourcePrefix))
        customProperties.Add(new CustomAttribute(ProjectCustomProperties.XamarinAndroidResourcePrefix, NormalizeRelativePath(resourcePrefix)));

      var assetsPrefix = project.GetRequestedAndroidProjectProperty("MonoAndroidAssetsPrefix");
      if (StringUtil.IsNotEmpty(assetsPrefix))
        customProperties.Add(new CustomAttribute(ProjectCustomProperties.XamarinAndroidAssetsPrefix, NormalizeRelativePath(assetsPrefix)));

      // Each output runs the built file itself with no arguments, using the file's own folder as
      // the working directory.
      var projectOutputs = project.TargetFrameworkIds.Where(x => x.IsXamarinAndroid)
                                 .Select(tfm => ProjectOutputBuilder.Create(tfm.ToRdTargetFrameworkInfo(), project.GetOutputFilePath(tfm).NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix),
                                   new List<string>(), project.GetOutputFilePath(tfm).Directory.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix), string.Empty)).ToList();

      // The first framework whose name contains MonoAndroid, ignoring case, is used; its version
      // is normalized by dropping zero build and revision parts.
      var androidTargetFrameworkVersion = project.TargetFrameworkIds.FirstOrDefault(targetFrameworkId =>
        targetFrameworkId.Name.IndexOf("MonoAndroid", StringComparison.OrdinalIgnoreCase) >= 0)?.Version.ToVersionWithNoZeroesForBuildAndRevision();
      if (androidTargetFrameworkVersion != null)
      {
        // This picks the lowest API level whose version is at least the framework version; e.g.
        // with entries 8.1, 9.0 and 10.0, a framework at 9.0 gets the 9.0 entry's level.
        var apiLevel = AndroidApiInfo.List
          .Where(x => x.Version >= androidTargetFrameworkVersion)
          .OrderBy(x => x.ApiLevel)
          .FirstOrDefault();
        // A framework version above every listed entry adds no API level property.
        if (apiLevel != null)
          customProperties.Add(new CustomAttribute(ProjectCustomProperties.XamarinAndroidApiLevel, apiLevel.ApiLevel.ToString()));
      }

      return new RunnableProject(
        name,
        fullName,
        project.ProjectFileLocation.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix),
        XamarinRunnableProjectKinds.XamarinAndroid,
        projectOutputs,
        new List<EnvironmentVariable>(),
        data: null,
        customProperties);
    }

    /// <summary>
    /// Only backslashes are replaced; other characters and leading or trailing slashes are left as
    /// they are.
    /// </summary>
    private string NormalizeRelativePath(string path)
    {
      return path.Replace(@"\", "/");
    }
  }
}
