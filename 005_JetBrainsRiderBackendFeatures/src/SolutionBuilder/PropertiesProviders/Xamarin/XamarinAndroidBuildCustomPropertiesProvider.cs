/*
 * Builds the extra MSBuild properties for Android builds from the Xamarin settings, reading them
 * again on each call. The three path settings are added only when they are non-empty and name an
 * existing directory, with trailing separators trimmed. The preserve-data property is always
 * written, and the design-time resource generator property appears only when that setting is on.
 */
using System.Collections.Generic;
using System.IO;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.MSBuild.Extensibility;
using JetBrains.Rider.Backend.Features.Settings.Xamarin;
using JetBrains.Util.Collections;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.PropertiesProviders.Xamarin
{
  [SolutionInstanceComponent]
  public class XamarinAndroidBuildCustomPropertiesProvider : IMsBuildCustomPropertiesProvider
  {
    private readonly XamarinSettingsProvider myXamarinSettingsProvider;

    public XamarinAndroidBuildCustomPropertiesProvider(XamarinSettingsProvider xamarinSettingsProvider)
    {
      myXamarinSettingsProvider = xamarinSettingsProvider;
    }

    public IDictionary<string, string> GetProperties()
    {
      var androidSdkDirectoryProperty = myXamarinSettingsProvider.AndroidSdkPath;
      var androidNdkDirectoryProperty = myXamarinSettingsProvider.AndroidNdkPath;
      var javaDevelopmentKitPathProperty = myXamarinSettingsProvider.JavaDevelopmentKitPath;
      var androidPreserveDataAndCacheBetweenDeploys = myXamarinSettingsProvider.AndroidPreserveDataAndCacheBetweenDeploys;
      var androidUseManagedDesignTimeResourceGenerator = myXamarinSettingsProvider.AndroidUseManagedDesignTimeResourceGenerator;

      var sdkProperties = new HashMap<string, string>();
      var androidSdkDirectory = androidSdkDirectoryProperty.Value;
      // Directory.Exists is checked on every call, so a configured path that no longer exists on
      // disk drops out of the result instead of being passed to the build.
      if (!StringUtil.IsNullOrEmpty(androidSdkDirectory) && Directory.Exists(androidSdkDirectory))
      {
        // TrimEnd removes any run of trailing slashes or backslashes. For example, C:\Android\sdk\
        // becomes C:\Android\sdk, and /opt/sdk// becomes /opt/sdk.
        sdkProperties["AndroidSdkDirectory"] = androidSdkDirectory.TrimEnd('/', '\\');
      }
      var androidNdkDirectory = androidNdkDirectoryProperty.Value;
      if (!StringUtil.IsNullOrEmpty(androidNdkDirectory) && Directory.Exists(androidNdkDirectory))
      {
        sdkProperties["AndroidNdkDirectory"] = androidNdkDirectory.TrimEnd('/', '\\');
      }
      var javaSdkDirectory = javaDevelopmentKitPathProperty.Value;
      if (!StringUtil.IsNullOrEmpty(javaSdkDirectory) && Directory.Exists(javaSdkDirectory))
      {
        sdkProperties["JavaSdkDirectory"] = javaSdkDirectory.TrimEnd('/', '\\');
      }
      // Unlike the other keys, this one is always present, so the build sees an explicit False
      // when the setting is off.
      sdkProperties["AndroidPreserveUserData"] = androidPreserveDataAndCacheBetweenDeploys ? "True" : "False";
      if (androidUseManagedDesignTimeResourceGenerator)
      {
        sdkProperties["AndroidUseManagedDesignTimeResourceGenerator"] = "True";
      }
      return sdkProperties;
    }

  }
}
