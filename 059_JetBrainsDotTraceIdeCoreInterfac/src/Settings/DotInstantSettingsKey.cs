/*
 * Declares a settings key with no entries whose parent type is System.Reflection.Missing;
 * DotInstantOptionsSettingsKey names it as its parent.
 */
#region

using System.Reflection;
using JetBrains.Application.Settings;

#endregion

namespace JetBrains.DotTrace.Ide.Core.Interface.Settings
{
    [SettingsKey(typeof(Missing), "DotInstantSettingsKey")]
    public class DotInstantSettingsKey
    {
    }
}
