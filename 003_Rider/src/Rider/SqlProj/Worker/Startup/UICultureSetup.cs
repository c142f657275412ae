/*
 * Applies the UI culture requested through the JET_BACKEND_CULTURE environment variable to the
 * worker. It first makes sure a standalone culture context exists for the process lifetime.
 */
using System;
using System.Globalization;
using System.Threading;
using JetBrains.Application.I18n;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.Special;

namespace Rider.SqlProj.Worker.Startup
{
  internal class UICultureSetup
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<UICultureSetup>();
   
    public static void SetupUICulture()
    {
      StandaloneCultureContextComponent.Ensure(Lifetime.Eternal);

      var localeName = EnvironmentVariablesUtil.GetEnvironmentVariableWithRenameToPidSpecificName("JET_BACKEND_CULTURE");
      // An unset or blank variable leaves the default UI culture untouched.
      if (string.IsNullOrWhiteSpace(localeName))
        return;
      
      var cultureInfo = FindCulture(localeName);
      if (cultureInfo != null)
      {
        CultureInfo.DefaultThreadCurrentUICulture = cultureInfo; // that works in child threads
        Thread.CurrentThread.CurrentUICulture = cultureInfo;     // that works only in the main thread
        ourLogger.Info($"Locale {localeName} was set as DefaultThreadCurrentUICulture");
      }
      else
      {
        ourLogger.Warn($"Incorrect locale was passed to the worker = {localeName}");
      }
    }
    
    /// <summary>
    /// Returns null for a name the runtime does not recognize, because GetCultureInfo throws for
    /// unknown culture names. The caller then only logs a warning.
    /// </summary>
    private static CultureInfo FindCulture(string localeName)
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
}
