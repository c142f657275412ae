/*
 * Exposes the application-wide Xamarin settings as live properties for the rest of the backend and
 * mirrors the path and codesign entries to the host model. The constructor binds to the
 * application-wide settings context and creates one property per entry. It then fills any empty
 * JDK, Android SDK or Android NDK path with a value detected by the platform-specific kits helper,
 * and repeats that fill after each save of the settings dialog. The fill steps run in a fixed
 * order because the NDK fallback reads the SDK path that the step before it may just have written.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Store.Implementation;
using JetBrains.Application.Threading;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.HabitatDetector;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Settings.Schema;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.Settings;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.Discovering;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.Xamarin
{
  [ShellComponent]
  public class XamarinSettingsProvider
  {
    private readonly XamarinSettingsHostModel myXamarinAndroidSettingsHostModel;
    private readonly ILogger myLogger;
    private readonly IContextBoundSettingsStoreLive myContextLive;

    public XamarinSettingsProvider(ISettingsStore settingsStore, Lifetime lifetime, XamarinSettingsHostModel xamarinAndroidSettingsHostModel, ILogger logger, ISettingsDialogEvents settingsDialogEvents)
    {
      myXamarinAndroidSettingsHostModel = xamarinAndroidSettingsHostModel;
      myLogger = logger;
      
      // Windows gets its own kits helper; every other runtime platform uses the Unix one.
      AndroidKitsHelper = PlatformUtil.RuntimePlatform == JetPlatform.Windows
        ? (AndroidKitsHelper) new AndroidKitsWindowsHelper()
        : new AndroidKitsUnixHelper();

      myContextLive= settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);

      // Each property follows its settings entry for the given lifetime.
      JavaDevelopmentKitPath = myContextLive.GetValueProperty(lifetime, (XamarinSettings x) => x.JavaDevelopmentKitPath);
      AndroidSdkPath = myContextLive.GetValueProperty(lifetime, (XamarinSettings x) => x.AndroidSdkPath);
      AndroidNdkPath = myContextLive.GetValueProperty(lifetime, (XamarinSettings x) => x.AndroidNdkPath);

      logger.Log(LoggingLevel.INFO, $"XamarinSettingsProvider: {{AndroidSdkPath = ${AndroidSdkPath.Value} AndroidNdkPath = ${AndroidNdkPath.Value}}}");
      IosSuggestUpdateCodesignKey = myContextLive.GetValueProperty(lifetime, (XamarinSettings x) => x.IosSuggestUpdateCodesignKey);

      MtouchSdkRootPath = myContextLive.GetValueProperty(lifetime, (XamarinSettings x) => x.MtouchSdkRootPath);
      XcodePath = myContextLive.GetValueProperty(lifetime, (XamarinSettings x) => x.XcodePath);

      // This runs before the host bindings below, so those bindings start from paths already
      // filled with detected defaults.
      TryUpdatePaths(true);

      settingsDialogEvents.OnSave.Advise(lifetime, _ =>
      {
        // Settings may be changed
        TryUpdatePaths(true);
      });

      // Bind the values to the host model. 

      JavaDevelopmentKitPath.Bind(lifetime, xamarinAndroidSettingsHostModel.JavaDevelopmentKitPath);
      AndroidSdkPath.Bind(lifetime, xamarinAndroidSettingsHostModel.AndroidSdkPath);
      AndroidNdkPath.Bind(lifetime, xamarinAndroidSettingsHostModel.AndroidNdkPath);
      IosSuggestUpdateCodesignKey.Bind(lifetime, xamarinAndroidSettingsHostModel.IOSAlwaysSuggestUpdateCodesignKey);
      XcodePath.Bind(lifetime, xamarinAndroidSettingsHostModel.XcodeCustomPath);
    }

    /// <summary>
    /// The initial flag only reaches the log line of the SDK step.
    /// </summary>
    private void TryUpdatePaths(bool initial)
    {
      TryUpdateJavaHomePath();
      TryUpdateAndroidSdkPath(initial);
      TryUpdateAndroidNdkPath();
    }

    /// <summary>
    /// Leaves a user-set SDK path alone. Only an empty path is replaced, and only when detection
    /// returns something non-empty. Any exception is logged instead of propagating, so one failed
    /// detection does not stop the later steps or the constructor.
    /// </summary>
    private void TryUpdateAndroidSdkPath(bool initial)
    {
      try
      {
        var androidSdkString = AndroidSdkPath.Value;
        myLogger.Log(LoggingLevel.INFO, $"TryUpdateAndroidSdkPath(initial= {initial}) androidSdkString = '{androidSdkString}'");

        if(!StringUtil.IsNullOrEmpty(androidSdkString))
          return;
        androidSdkString = TryGetDefaultAndroidSdkPath();
        myLogger.Log(LoggingLevel.INFO, $"TryUpdateAndroidSdkPath::DefaultAndroidSdk = '{androidSdkString}'");
        if (!StringUtil.IsNullOrEmpty(androidSdkString))
          AndroidSdkPath.SetValue(androidSdkString);
      }
      catch (Exception exception)
      {
        myLogger.Error(exception, "TryUpdateAndroidSdkPath");
      }
    }

    [NotNull]
    public string TryGetDefaultAndroidSdkPath()
    {
      // A null result from the helper becomes an empty string, which keeps the NotNull contract.
      return AndroidKitsHelper.GetAndroidSdkPath() ?? string.Empty;
    }

    /// <summary>
    /// Uses the same empty-only rule as the SDK step, and exceptions are logged rather than thrown.
    /// </summary>
    private void TryUpdateAndroidNdkPath()
    {
      try
      {
        var androidNdkString = AndroidNdkPath.Value;
        if(!StringUtil.IsNullOrEmpty(androidNdkString))
          return;
        androidNdkString = TryGetDefaultAndroidNdkPath();
        if (!StringUtil.IsNullOrEmpty(androidNdkString))
          AndroidNdkPath.SetValue(androidNdkString);
      }
      catch (Exception exception)
      {
        myLogger.Error(exception, "TryUpdateAndroidNdkPath");
      }
    }

    [NotNull]
    public string TryGetDefaultAndroidNdkPath()
    {
      // The helper's own answer wins, and the ndk-bundle folder under the SDK is the fallback.
      // Example: an SDK path of /opt/android-sdk gives /opt/android-sdk/ndk-bundle, which is
      // returned only if it is absolute and the directory exists; otherwise the result is an empty
      // string.
      var ndkPath = AndroidKitsHelper.GetAndroidNdkPath();
      if (!StringUtil.IsNullOrEmpty(ndkPath))
        return ndkPath;
      var androidSdkString = AndroidSdkPath.Value;
      if (!StringUtil.IsNullOrEmpty(androidSdkString))
      {
        var ndkBundlePath = FileSystemPath.Parse(androidSdkString) / "ndk-bundle";
        if (ndkBundlePath.IsAbsolute && ndkBundlePath.ExistsDirectory)
          return ndkBundlePath.FullPath;
      }
      return string.Empty;
    }

    /// <summary>
    /// Fills an empty JDK path from the helper's detected JDK location and logs any exception.
    /// </summary>
    private void TryUpdateJavaHomePath()
    {
      try
      {
        var javaHomeString = JavaDevelopmentKitPath.Value;
        if(!StringUtil.IsNullOrEmpty(javaHomeString))
          return;
        javaHomeString = TryGetDefaultJavaHomePath();
        if (!StringUtil.IsNullOrEmpty(javaHomeString))
          JavaDevelopmentKitPath.SetValue(javaHomeString);
      }
      catch (Exception exception)
      {
        myLogger.Error(exception, "TryUpdateJavaHomePath");
      }
    }

    [NotNull]
    public string TryGetDefaultJavaHomePath()
    {
      return AndroidKitsHelper.GetJdkPath() ?? string.Empty;
    }

    [CanBeNull]
    public XCodeInstallation GetCustomXCodeInstallation()
    {
      var customXcodePath = XcodePath.Value;
      if (StringUtil.IsNullOrWhitespace(customXcodePath))
        return null;
      var path = FileSystemPath.TryParse(customXcodePath);
      if (path.IsEmpty)
        return null;

      var xcodeInstallation = XCodeDiscoverUtil.DiscoverInFolder(path);
      if (!xcodeInstallation.IsValid)
        return null;

      return xcodeInstallation;
    }

    /// <summary>
    /// Reads from the store on each access rather than keeping a property, so the current stored
    /// value is returned.
    /// </summary>
    public bool AndroidPreserveDataAndCacheBetweenDeploys => myContextLive.GetValue((XamarinSettings x) => x.AndroidPreserveDataAndCacheBetweenDeploys);

    public bool AndroidUseManagedDesignTimeResourceGenerator => myContextLive.GetValue((XamarinSettings x) => x.AndroidUseManagedDesignTimeResourceGenerator);

    [NotNull]
    public AndroidKitsHelper AndroidKitsHelper { get; }

    [NotNull]
    public IProperty<string> AndroidSdkPath { get; }

    [NotNull]
    public IProperty<string> AndroidNdkPath { get; }

    [NotNull]
    public IProperty<string> JavaDevelopmentKitPath { get; }

    [NotNull]
    public IProperty<bool> IosSuggestUpdateCodesignKey { get; }

    [NotNull]
    public IProperty<string> XcodePath { get; }

    [NotNull]
    public IProperty<string> MtouchSdkRootPath { get; }

    /// <summary>
    /// Starts the host model's Android SDK install call and returns the pending task that carries
    /// its string result.
    /// </summary>
    public IRdTask<string> InstallAndroidSdk()
    {
      return myXamarinAndroidSettingsHostModel.InstallAndroidSdk.Start(Unit.Instance);
    }
  }
}
