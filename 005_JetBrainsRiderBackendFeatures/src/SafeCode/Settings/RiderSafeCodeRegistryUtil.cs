/*
 * Holds the registry key that gates the licence options page and reads its current value.
 */
using JetBrains.RdBackend.Common.Features.Settings;
using JetBrains.MelbeTra.Resources.Shell;

namespace JetBrains.Rider.Backend.Features.SafeCode.Settings;

internal static class RiderSafeCodeRegistryUtil
{
    public const string RegistryKey = "rider.problems.view.safeCode";

    /// <summary>
    /// Evaluated on every access; false when the key has no value.
    /// </summary>
    public static bool IsSafeCodeEnabled => Shell.Instance.GetComponent<IdeaRegistry>().GetBoolean(RegistryKey, false);
}
