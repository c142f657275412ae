using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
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
        Arguments("-list", "-v", "-keystore", keystorePath.FullPath), line => { if (line != null) lines.Add(line); });
      if (exitCode != 0)
        return EmptyList<AndroidKeystoreEntry>.Instance;
      // Each key is listed as "Alias name: ...", "Entry type: PrivateKeyEntry" and, for the first certificate of
      // its chain, "Valid from: ... until: ...".
      var entries = new List<AndroidKeystoreEntry>();
      string alias = null;
      var isPrivateKey = false;
      foreach (var line in lines.Select(line => line.Trim()))
      {
        if (line.StartsWith("Alias name:", StringComparison.Ordinal))
        {
          alias = line.Substring("Alias name:".Length).Trim();
          isPrivateKey = false;
        }
        else if (line.StartsWith("Entry type:", StringComparison.Ordinal))
          isPrivateKey = line.EndsWith("PrivateKeyEntry", StringComparison.Ordinal);
        else if (alias != null && isPrivateKey && line.Contains("until:", StringComparison.Ordinal))
        {
          entries.Add(new AndroidKeystoreEntry(keystorePath, alias, line.Substring(line.IndexOf("until:", StringComparison.Ordinal) + "until:".Length).Trim()));
          alias = null;
        }
      }
      return entries;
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

    /// <summary>The folder of the user's keystores, beside the archives' root.</summary>
    public static readonly FileSystemPath KeystoreDirectory = AndroidProjectArchiveLoader.ArchivesRoot.Parent / "Keystore";

    /// <summary>Starts reading the keys of the user's keystores, for as long as the lifetime lasts.</summary>
    [NotNull]
    internal static AsyncKeystore StartReadKeystore(Lifetime lifetime, [NotNull] IShellLocks locks) =>
      AsyncKeystore.StartLoadKeystoreEntities(locks, lifetime, KeystoreDirectory);

    /// <summary>
    /// Makes a keystore of one RSA key of the alias among the user's keystores, valid for the span, with the
    /// distinguished name's fields that are given; the keystore's file, or null (with keytool's output) where
    /// keytool fails.
    /// </summary>
    [CanBeNull]
    public static FileSystemPath CreateKey([NotNull] string alias, [NotNull] string password, TimeSpan validity,
      string commonName, string organisationalUnit, string organisation, string locality, string state, string countryCode,
      [NotNull] out string output)
    {
      var keystorePath = KeystoreDirectory / (alias + ".keystore");
      var distinguishedName = string.Join(",", new[]
        {
          ("CN", commonName), ("OU", organisationalUnit), ("O", organisation), ("L", locality), ("ST", state), ("C", countryCode)
        }.Where(field => !string.IsNullOrWhiteSpace(field.Item2))
        .Select(field => field.Item1 + "=" + field.Item2.Replace(",", "\\,")));
      var lines = new List<string>();
      KeystoreDirectory.CreateDirectory();
      var exitCode = AndroidToolingTools.ExecuteTool(AndroidToolingTools.FindJdkTool("keytool"),
        Arguments("-genkeypair", "-keystore", keystorePath.FullPath, "-alias", alias, "-keyalg", "RSA", "-keysize", "2048",
          "-validity", ((int) validity.TotalDays).ToString(), "-storepass", password, "-keypass", password, "-dname", distinguishedName),
        line => { if (line != null) lines.Add(line); });
      output = string.Join(Environment.NewLine, lines);
      return exitCode == 0 ? keystorePath : null;
    }

    private static CommandLineBuilderJet Arguments(params string[] arguments) =>
      new CommandLineBuilderJet(string.Join(" ", arguments.Select(argument => "\"" + argument.Replace("\"", "\\\"") + "\"")));
  }
}
