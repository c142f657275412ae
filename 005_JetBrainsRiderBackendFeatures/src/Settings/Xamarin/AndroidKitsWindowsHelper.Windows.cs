/*
 * Finds candidate Android SDK, JDK and Android NDK folders on Windows by reading registry values
 * and probing fixed install folders, and yields a candidate only after the matching base-class
 * check accepts it. The three public methods are lazy iterators, so registry reads and folder
 * probes run while the caller enumerates, in the order written. Registry lookups go through
 * GetValueFromRegistry, which joins a hive name and a subkey path, and the Xamarin subkey comes
 * from GetMdRegistryKey. No de-duplication is done, so one folder found under both hives is
 * yielded twice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.Annotations;
using JetBrains.Util;
using Microsoft.Win32;

namespace JetBrains.Rider.Backend.Features.Settings.Xamarin
{
  public class AndroidKitsWindowsHelper : AndroidKitsHelper
  {
    private const string CurrentUserKeyName = "HKEY_CURRENT_USER";
    private const string LocalMachineKeyName = "HKEY_LOCAL_MACHINE";
    /// <summary>
    /// Both hives are searched in this order, so per-user values come before machine-wide ones in
    /// each result.
    /// </summary>
    private static readonly string[] ourRegistryRoots = {CurrentUserKeyName, LocalMachineKeyName};
    /// <summary>
    /// Parent folders that GetAllAndroidNdks scans for android-ndk-r* subfolders; the array is
    /// built once at type initialization, so later environment changes are not picked up.
    /// </summary>
    private static readonly string[] ourNdkDefaultParentFolders =
    {
      Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Xamarin", "MonoAndroid"),
      Path.Combine(GetProgramFilesX86(), "Android"),
      Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Microsoft", "AndroidNDK"),
      Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Microsoft", "AndroidNDK32"),
      Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Microsoft", "AndroidNDK64"),
      @"C:\",
    };

    /// <summary>
    /// Returns the Xamarin registry subkey: the XAMARIN_ANDROID_REGKEY environment variable when it
    /// holds non-whitespace text, otherwise the default path below, so a variable holding only
    /// spaces counts as unset.
    /// </summary>
    private static string GetMdRegistryKey()
    {
      var regKey = Environment.GetEnvironmentVariable("XAMARIN_ANDROID_REGKEY");
      if (string.IsNullOrWhiteSpace(regKey))
        return @"SOFTWARE\Novell\Mono for Android";
      return regKey;
    }

    /// <summary>
    /// Yields SDK folders in a fixed order: per hive, the Xamarin AndroidSdkDirectory value and the
    /// Android SDK Tools Path value; then the per-user Xamarin private SDK path; then default
    /// install folders under LocalApplicationData, the 32-bit Program Files folder and the root of
    /// C:.
    /// </summary>
    public override IEnumerable<string> GetAllAndroidSdks()
    {
      //mono
      var regKey = GetMdRegistryKey();
      foreach (var key in ourRegistryRoots)
      {
        var monoSDK = GetValueFromRegistry(key, regKey, "AndroidSdkDirectory");
        if (ValidateSdkUsingAdb(monoSDK))
          yield return monoSDK;

        var xamAndroidToolsPath = GetValueFromRegistry(key, @"SOFTWARE\Android SDK Tools", "Path");
        if (ValidateSdkUsingAdb(xamAndroidToolsPath))
          yield return xamAndroidToolsPath;
      }

      var xamarinPrivateAndroidSdkPath = GetValueFromRegistry(CurrentUserKeyName,
        @"SOFTWARE\Xamarin\MonoAndroid", "PrivateAndroidSdkPath");
      if (ValidateSdkUsingAdb(xamarinPrivateAndroidSdkPath))
        yield return xamarinPrivateAndroidSdkPath;

      var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
      var defaultAndroidSdkPath = Path.Combine(localAppData, "Xamarin", "MonoAndroid", "android-sdk-windows");
      if (ValidateSdkUsingAdb(defaultAndroidSdkPath))
        yield return defaultAndroidSdkPath;

      var programFilesX86 = GetProgramFilesX86();
      var androidInDefaultPath = Path.Combine(programFilesX86, "Android", "android-sdk-windows");
      if (ValidateSdkUsingAdb(androidInDefaultPath))
        yield return androidInDefaultPath;

      androidInDefaultPath = Path.Combine(programFilesX86, "Android", "android-sdk");
      if (ValidateSdkUsingAdb(androidInDefaultPath))
        yield return androidInDefaultPath;

      if (ValidateSdkUsingAdb(@"C:\android-sdk-windows"))
        yield return @"C:\android-sdk-windows";

      if (ValidateSdkUsingAdb(@"C:\android-sdk"))
       yield return @"C:\android-sdk";

      var programFilesLocal = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
      // Per-user SDK folder at LocalApplicationData\Android\sdk, probed last.
      var sdkPath = Path.Combine(programFilesLocal, "Android", "sdk");
      if (ValidateSdkUsingAdb(sdkPath))
        yield return sdkPath;
    }

    /// <summary>
    /// Yields JDK folders in order: the Xamarin JavaSdkDirectory value per hive, each Microsoft JDK
    /// registered under HKLM, the JavaSoft JavaHome entries for 1.8, 1.7 and 1.6, and finally the
    /// vendor jdk8 folder.
    /// </summary>
    public override IEnumerable<string> GetAllJdks()
    {
      //mono
      var regKey = GetMdRegistryKey();
      foreach (var key in ourRegistryRoots)
      {
        var monoSDK = GetValueFromRegistry(key, regKey, "JavaSdkDirectory");
        if (ValidateJdkUsingJarSigner(monoSDK))
          yield return monoSDK;
      }

      //microsoft
      var localMachineAccess = JetBrains.Util.InteractionContext.Local.RegistryInteraction.GetInProcessSpecificAccess("HKLM");
      // Each subkey name under SOFTWARE\Microsoft\JDK is treated as one install, and its folder is
      // read from the Path value of that subkey's hotspot\MSI key.
      foreach (var keyName in JetBrains.Util.InteractionContext.Local.RegistryInteraction.GetSubKeyNames(localMachineAccess, (BackSlashSeparatedRelativePath)@"SOFTWARE\Microsoft\JDK", OnError.LogExceptionSilently))
      {
        var msJavaHome = JetBrains.Util.InteractionContext.Local.RegistryInteraction.GetStringValue(localMachineAccess, (BackSlashSeparatedRelativePath)$"SOFTWARE\\Microsoft\\JDK\\{keyName}\\hotspot\\MSI", "Path", OnError.LogExceptionSilently);
        if (ValidateJdkUsingJarSigner(msJavaHome))
          yield return msJavaHome;
      }

      // Version subkeys are appended to this base path; only the three versions below are probed.
      var regPath = @"SOFTWARE\JavaSoft\Java Development Kit";

      var sunJava8HomePath = GetValueFromRegistry(LocalMachineKeyName, regPath + @"\1.8", "JavaHome");
      if (ValidateJdkUsingJarSigner(sunJava8HomePath))
        yield return sunJava8HomePath;

      var sunJava7HomePath = GetValueFromRegistry(LocalMachineKeyName, regPath + @"\1.7", "JavaHome");
      if (ValidateJdkUsingJarSigner(sunJava7HomePath))
        yield return sunJava7HomePath;

      var sunJavaHomePath = GetValueFromRegistry(LocalMachineKeyName, regPath + @"\1.6", "JavaHome");
      if (ValidateJdkUsingJarSigner(sunJavaHomePath))
        yield return sunJavaHomePath;

      // Default JDK installation path: `jdk8` subfolder of the vendor folder under LocalApplicationData
      var jbExtDefaultJdkInstallationPath = FileSystemPathEx.Combine(Environment.SpecialFolder.LocalApplicationData, (RelativePath)"JetBrains") / "jdk8";
      if (ValidateJdkUsingJarSigner(jbExtDefaultJdkInstallationPath.FileAccessPath))
        yield return jbExtDefaultJdkInstallationPath.FileAccessPath;
    }

    /// <summary>
    /// Yields NDK folders from the Xamarin AndroidNdkDirectory value per hive, then every
    /// android-ndk-r* subfolder of each default parent folder that exists.
    /// </summary>
    public override IEnumerable<string> GetAllAndroidNdks()
    {
      var regKey = GetMdRegistryKey();
      foreach (var key in ourRegistryRoots)
      {
        var monoNdk = GetValueFromRegistry(key, regKey, "AndroidNdkDirectory");
        if (ValidateNdkUsingNdkStack(monoNdk))
          yield return monoNdk;
      }

      foreach (var path in ourNdkDefaultParentFolders)
      {
        // Skipping missing parents avoids the exception Directory.GetDirectories throws for a path
        // that does not exist.
        if (!Directory.Exists(path))
          continue;

        // Returns full paths: for example, C:\ containing android-ndk-r10e gives
        // C:\android-ndk-r10e.
        var ndkSubpathNames = Directory.GetDirectories(path, "android-ndk-r*");
        foreach (var subpathName in ndkSubpathNames)
        {
          if (ValidateNdkUsingNdkStack(subpathName))
            yield return subpathName;
        }
      }
    }

    /// <summary>
    /// Reads a value by its full key name; for example, HKEY_CURRENT_USER and SOFTWARE\Android SDK
    /// Tools become HKEY_CURRENT_USER\SOFTWARE\Android SDK Tools. An empty string is the default
    /// when the value name is absent.
    /// </summary>
    [NotNull]
    private static string GetValueFromRegistry(string globalKey, string registryPath, string valueName)
    {
      return (string)Registry.GetValue(globalKey + "\\" + registryPath, valueName, "");
    }

    /// <summary>
    /// Returns the 32-bit Program Files folder. A 64-bit process (pointer size 8) asks for
    /// ProgramFilesX86 directly, while a 32-bit process asks for ProgramFiles, which Windows maps
    /// to that same folder for 32-bit processes.
    /// </summary>
    private static string GetProgramFilesX86()
    {
      if (8 == IntPtr.Size)
        return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);

      return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
    }
  }
}
