/*
 * Supplies the machine-wide settings folder. It uses the path in MELBETRA_HOST_CONFIG_DIR when
 * that parses to a non-empty path. Otherwise it falls back to the base location.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.Components;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Env
{
  [EnvironmentComponent]
  [ZoneMarker]
  public class RiderAnyProductSettingsLocation : AnyProductSettingsLocation, IRequire<IRiderFeatureEnvironmentZone>
  {
    private static readonly string MELBETRA_HOST_CONFIG_DIR_ENV_NAME = "MELBETRA_HOST_CONFIG_DIR";

    public RiderAnyProductSettingsLocation([NotNull] HostInfo hostInfo) : base(hostInfo)
    {
    }

    protected override FileSystemPath GetSettingsPath(HostFolderLifetime specialFolder, ApplicationHostDetails details)
    {
      var riderPath = FileSystemPath.TryParse(Environment.GetEnvironmentVariable(MELBETRA_HOST_CONFIG_DIR_ENV_NAME));

      // An empty parsed path takes the fallback, and both the missing variable and the chosen
      // default path are logged at info level.
      if (riderPath.IsEmpty)
      {
        Logger.Interface.Info($"{MELBETRA_HOST_CONFIG_DIR_ENV_NAME} environment variable is empty.");

        var defaultPath = base.GetSettingsPath(specialFolder, details);
        Logger.Interface.Info($"Machine-wide settings path is: '{defaultPath}'");
        return defaultPath;
      }

      return riderPath;
    }
  }
}
