/*
 * Root dotCover settings key: Missing as its parent makes it top-level, and the group keys nest
 * under it.
 */
using System.Reflection;
using JetBrains.Application.Settings;

namespace JetBrains.dotCover.Model.Settings
{
  [SettingsKey(typeof (Missing), "DotCoverSettingsKey", KeyNameOverride = "dotCover")]
  public class DotCoverSettingsKey
  {
  }
}
