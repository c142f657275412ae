/*
 * Applies the culture named by the JET_BACKEND_CULTURE environment variable as the UI culture. An
 * unset or blank variable leaves the culture unchanged, and a name the runtime rejects is logged
 * as a warning.
 */
using System.Globalization;
using System.Threading;
using JetBrains.Diagnostics;

namespace Rider.Sqlproj.Worker.Startup;

internal class UiCultureSetup
{
    private static readonly ILog Logger = Log.GetLog<UiCultureSetup>();

    public static void SetupUiCulture()
    {
        if (Environment.GetEnvironmentVariable("JET_BACKEND_CULTURE") is { } jetBackendCulture
            && !string.IsNullOrWhiteSpace(jetBackendCulture))
        {
            if (FindCulture(jetBackendCulture) is { } cultureInfo)
            {
                // Both are set because the default applies to threads created later, while the
                // current thread already exists.
                CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
                Thread.CurrentThread.CurrentUICulture = cultureInfo;
                Logger.Info($"Locale {jetBackendCulture} was set as DefaultThreadCurrentUICulture");
            }

            else
            {
                Logger.Warn($"Incorrect locale was passed to the worker = {jetBackendCulture}");
            }
        }
    }

    /// <summary>
    /// Gives null instead of an exception for an unknown culture name, so the caller can branch on
    /// it.
    /// </summary>
    private static CultureInfo? FindCulture(string localeName)
    {
        try
        {
            return CultureInfo.GetCultureInfo(localeName);
        }
        catch (Exception)
        {
            return null;
        }
    }
}
