/*
 * Gathers the launch-related MSBuild properties of a Xamarin iOS project, read through a target
 * framework filter, into a list of custom attributes. Each property is added under its own Key
 * only when the value read is not null. The Info.plist path found by MaciosUtils and a
 * modern-project flag are then appended when present.
 */
using System;
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Backend.Features.Xamarin.Mac;
using JetBrains.Rider.Model;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.Utils
{
  public static class XamarinRunnableProjectUtils
  {
    /// <summary>
    /// The filter is passed to every property read, so values come from the target frameworks it
    /// accepts; each call returns a new list, which may be empty.
    /// </summary>
    public static List<CustomAttribute> GetCustomAttributesFromXamarinIosProject(IProject project, Predicate<TargetFrameworkId> filter)
    {
      var attributes = new List<CustomAttribute>();

      var assemblyName = project.GetUniqueRequestedProjectProperty("AssemblyName", filter);
      // Only null is skipped here, so an empty property value still becomes an attribute, unlike
      // the IsNullOrEmpty checks in the Docker providers.
      if (assemblyName != null)
        attributes.Add(new CustomAttribute(Key.AssemblyName, assemblyName));

      var mtouchArch = project.GetUniqueRequestedProjectProperty("MtouchArch", filter);
      if (mtouchArch != null)
        attributes.Add(new CustomAttribute(Key.MtouchArch, mtouchArch));

      var debuggerPort = project.GetUniqueRequestedProjectProperty("IOSDebuggerPort", filter);
      if (debuggerPort != null)
        attributes.Add(new CustomAttribute(Key.IOSDebuggerPort, debuggerPort));

      var debugOverWiFi = project.GetUniqueRequestedProjectProperty("IOSDebugOverWiFi", filter);
      if (debugOverWiFi != null)
        attributes.Add(new CustomAttribute(Key.IOSDebugOverWiFi, debugOverWiFi));

      var applicationId = project.GetUniqueRequestedProjectProperty("ApplicationId", filter);
      if (applicationId != null)
        attributes.Add(new CustomAttribute(Key.ApplicationId, applicationId));

      var supportedOsPlatformVersion = project.GetUniqueRequestedProjectProperty("SupportedOSPlatformVersion", filter);
      if (supportedOsPlatformVersion != null)
        attributes.Add(new CustomAttribute(Key.SupportedOSPlatformVersion, supportedOsPlatformVersion));

      var deviceSpecificBuild = project.GetUniqueRequestedProjectProperty("DeviceSpecificBuild", filter);
      if (deviceSpecificBuild != null)
        attributes.Add(new CustomAttribute(Key.DeviceSpecificBuild, deviceSpecificBuild));

      var xamarinSdkRoot = project.GetUniqueRequestedProjectProperty("_XamarinSdkRoot", filter);
      if (xamarinSdkRoot != null)
        attributes.Add(new CustomAttribute(Key.XamarinSdkRoot, xamarinSdkRoot));

      var infoPlist = MaciosUtils.FindInfoPList(project);
      // An empty path means no Info.plist was found, and the attribute is left out.
      if (!infoPlist.IsEmpty)
        attributes.Add(new CustomAttribute(Key.InfoPlistPath, infoPlist.FullPath));

      // The flag's value is the string True, and for other projects the flag is absent rather than
      // false.
      if (XamarinUtils.IsModernXamarinProject(project))
        attributes.Add(new CustomAttribute(Key.IsModernXamarinProject, "True"));

      return attributes;
    }
  }
}
