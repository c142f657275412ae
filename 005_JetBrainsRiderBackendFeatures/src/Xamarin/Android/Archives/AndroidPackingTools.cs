using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android.Archives
{
  /// <summary>
  /// Aligns and signs Android packages and lists the keys of a keystore, through the Android SDK's
  /// and the JDK's tools (zipalign, apksigner, jarsigner, keytool).
  /// </summary>
  public static class AndroidPackingTools
  {
    [NotNull]
    public static string ToExtension(this AndroidArchiveType archiveType) => archiveType == AndroidArchiveType.Aab ? "aab" : "apk";

    /// <summary>The kind of package that the project builds: its AndroidPackageFormat, an APK unless it says aab.</summary>
    public static AndroidArchiveType GetCurrentAndroidArchiveType([NotNull] IProject project) =>
      string.Equals(project.GetRequestedAndroidProjectProperty("AndroidPackageFormat"), "aab", StringComparison.OrdinalIgnoreCase)
        ? AndroidArchiveType.Aab
        : AndroidArchiveType.Apk;

    /// <summary>The keys of the keystore file; none where keytool is missing or fails.</summary>
    [NotNull]
    public static IReadOnlyList<AndroidKeystoreEntry> ReadKeystore([NotNull] FileSystemPath keystorePath)
    {
      var lines = new List<string>();
      var exitCode = AndroidToolingTools.ExecuteTool(AndroidToolingTools.FindJdkTool("keytool"),
        Arguments("-list", "-keystore", keystorePath.FullPath), line => { if (line != null) lines.Add(line); });
      if (exitCode != 0)
        return EmptyList<AndroidKeystoreEntry>.Instance;
      // Each key is listed as "alias, date, PrivateKeyEntry,".
      return lines.Where(line => line.Contains("PrivateKeyEntry", StringComparison.Ordinal) && line.Contains(','))
        .Select(line => new AndroidKeystoreEntry(keystorePath, line.Substring(0, line.IndexOf(',')).Trim())).ToList();
    }

    public static bool ZipAlignPackage([NotNull] FileSystemPath sourcePath, [NotNull] FileSystemPath targetPath, [NotNull] Action<string> onOutput) =>
      AndroidToolingTools.ExecuteTool(AndroidToolingTools.FindAndroidSdkTool("zipalign"),
        Arguments("-f", "-p", "4", sourcePath.FullPath, targetPath.FullPath), onOutput) == 0;

    public static bool SignApkPackage([NotNull] FileSystemPath sourcePath, [NotNull] FileSystemPath targetPath,
      [NotNull] AndroidKeystoreEntry keystore, [NotNull] string password, [NotNull] Action<string> onOutput) =>
      AndroidToolingTools.ExecuteTool(AndroidToolingTools.FindAndroidSdkTool("apksigner"),
        Arguments("sign", "--ks", keystore.Keystore.FullPath, "--ks-key-alias", keystore.Alias, "--ks-pass", "pass:" + password,
          "--out", targetPath.FullPath, sourcePath.FullPath), onOutput) == 0;

    public static bool SignAabPackage([NotNull] FileSystemPath sourcePath, [NotNull] FileSystemPath targetPath,
      [NotNull] AndroidKeystoreEntry keystore, [NotNull] string password, [NotNull] Action<string> onOutput) =>
      AndroidToolingTools.ExecuteTool(AndroidToolingTools.FindJdkTool("jarsigner"),
        Arguments("-keystore", keystore.Keystore.FullPath, "-storepass", password, "-signedjar", targetPath.FullPath,
          sourcePath.FullPath, keystore.Alias), onOutput) == 0;

    private static CommandLineBuilderJet Arguments(params string[] arguments) =>
      new CommandLineBuilderJet(string.Join(" ", arguments.Select(argument => "\"" + argument.Replace("\"", "\\\"") + "\"")));
  }
}
