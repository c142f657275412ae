/*
 * Extension methods that convert between Rd protocol types and the platform's own runtime and
 * deployment types, letting the deployment and bundled-file components cross the model boundary in
 * both directions.
 */
using System;
using JetBrains.Application.Interaction.Deploy;
using JetBrains.IDE;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Ijent;

internal static class Translators
{
  public static JetRuntimeId FromRd(this RdRuntimeId rdRuntimeId)
  {
    // Each of the eleven Rd runtime ids maps to one JetRuntimeId, with the Osx names becoming
    // MacOs; any other value throws ArgumentOutOfRangeException instead of falling back to some
    // runtime.
    return rdRuntimeId switch
    {
      RdRuntimeId.WindowsArm64 => JetRuntimeId.WindowsArm64,
      RdRuntimeId.WindowsX64 => JetRuntimeId.WindowsX64,
      RdRuntimeId.WindowsX86 => JetRuntimeId.WindowsX86,
      RdRuntimeId.OsxArm64 => JetRuntimeId.MacOsArm64,
      RdRuntimeId.OsxX64 => JetRuntimeId.MacOsX64,
      RdRuntimeId.LinuxGlibcArm => JetRuntimeId.LinuxGlibcArm,
      RdRuntimeId.LinuxGlibcArm64 => JetRuntimeId.LinuxGlibcArm64,
      RdRuntimeId.LinuxGlibcX64 => JetRuntimeId.LinuxGlibcX64,
      RdRuntimeId.LinuxMuslArm => JetRuntimeId.LinuxMuslArm,
      RdRuntimeId.LinuxMuslArm64 => JetRuntimeId.LinuxMuslArm64,
      RdRuntimeId.LinuxMuslX64 => JetRuntimeId.LinuxMuslX64,
      _ => throw new ArgumentOutOfRangeException(nameof(rdRuntimeId), rdRuntimeId, null)
    };
  }

  public static RdDeploymentEntry ToRd(this EntryForDeploy entryForDeploy)
  {
    // The relative path is sent in its string form.
    return new RdDeploymentEntry(entryForDeploy.Path.ToRd(), entryForDeploy.RelativePath.ToString());
  }

  public static RdDeploymentResource ToRd(this IRemoteEnvironmentDeploymentResource provider)
  {
    return new RdDeploymentResource(provider.Id, provider.Name, provider.Version);
  }

  public static RiderRemoteEnvironmentFolders FromRd(this RdCommonFolders rdCommonFolders)
  {
    // Both folder strings are cast directly to RelativePath rather than being treated as absolute
    // paths.
    return new RiderRemoteEnvironmentFolders((RelativePath)rdCommonFolders.RiderBinDir, (RelativePath)rdCommonFolders.RiderLogDir);
  }
}
