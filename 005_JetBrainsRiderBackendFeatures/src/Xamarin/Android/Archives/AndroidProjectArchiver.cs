/*
 * Builds a Xamarin Android project, packages it (signing it when a keystore is configured) and
 * saves the resulting APK or AAB, with an archive.xml metadata file, into a dated folder under the
 * archives root. CheckProjectConfiguration rejects projects that use the shared runtime or whose
 * manifest lacks a usable package name, and reports why through its out message. TryArchiveAsync
 * runs the build and packaging MSBuild targets, creates the target folder, writes the metadata and
 * then copies the outputs. The canonical package name drives both the metadata and which output
 * files are picked up. GetInfoFor describes the archive kind for display.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.CSharp;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Backend.Features.Xamarin.Archives;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android.Archives
{
  /// <summary>
  /// Holds no instance state, so each call works only from the project it is given.
  /// </summary>
  [ShellComponent]
  public class AndroidProjectArchiver : IProjectArchiver
  {
    public bool IsApplicable([NotNull] IProject project)
    {
      return project.IsXamarinAndroid();
    }

    /// <summary>
    /// The checks run in order and stop at the first failure, which sets message to the localized
    /// reason; on success message is null. For example, "myapp" fails the last check, while
    /// "com.myapp" passes.
    /// </summary>
    public bool CheckProjectConfiguration(IProject project, out string message)
    {
      // The comparison ignores case, so "True" also blocks archiving.
      if (XamarinUtils.GetRequestedAndroidProjectProperty(project, "AndroidUseSharedRuntime").EqualsOrdinalIgnoreCase("true"))
      {
        message = Strings.TheSelectedBuildConfigurationIsUsingSharedMono_Text;
        return false;
      }

      var manifest = AndroidManifest.Load(project);
      if (manifest == null)
      {
        message = Strings.AppsCannotBeArchivedWithout__Text.Format("AndroidManifest.xml".NON_LOCALIZABLE());
        return false;
      }

      var packageName = manifest.PackageName;
      if (packageName.IsNullOrEmpty())
      {
        message = Strings.AppsCannotBeArchivedWhenTheProjectDoes_Text.Format("AndroidManifest.xml".NON_LOCALIZABLE());
        return false;
      }

      // Only requires at least one dot; invalid characters in segments are not rejected here but
      // rewritten later by GetCanonicalPackageName.
      if (packageName.IndexOf(".", StringComparison.InvariantCulture) < 0)
      {
        message = Strings.ThePackageNameOfAnAndroidAppMustConsist_Text.Format("AndroidManifest.xml".NON_LOCALIZABLE());
        return false;
      }

      message = null;
      return true;
    }

    /// <summary>
    /// Returns at the first failing step. A failed build leaves nothing on disk, and a failed
    /// packaging step is reported as SignFailed even when the unsigned target ran.
    /// </summary>
    public async Task<ArchiveResult> TryArchiveAsync(IProject project)
    {
      // 1. Build
      var wasSuccessful = await XamarinTools.TryExecuteHotMsBuildAsync(project, "Build");
      if (!wasSuccessful)
        return ArchiveResult.BuildFailed;

      // 2. Package
      var signed = XamarinUtils.GetRequestedAndroidProjectProperty(project, "AndroidKeyStore")?.ToLower() == "true";

      // The signing target produces the -Signed files that CopyArchive renames when it receives a
      // keystore name.
      wasSuccessful = await XamarinTools.TryExecuteHotMsBuildAsync(project, signed ? "SignAndroidPackage" : "PackageForAndroid");
      if (!wasSuccessful)
        return ArchiveResult.SignFailed;

      // 3. Save to archive
      var stamp = DateTime.Now;
      var archiveType = AndroidPackingTools.GetCurrentAndroidArchiveType(project);
      var targetDir = CalculateArchiveDirectory(project, stamp, archiveType);

      // Only access denial is caught and reported; other IO exceptions propagate out of the task.
      try
      {
        // This will create the root directory also
        targetDir.CreateDirectory();
      }
      catch (UnauthorizedAccessException ex)
      {
        MessageBox.ShowError(Strings.AccessDeniedToFileOrDirectory__Text.Format(targetDir.ToString().NON_LOCALIZABLE()),
          Strings.CannotCreateArchive_Caption);
        ILoggerEx.LogExceptionSilently(Logger.GetLogger<AndroidProjectArchiver>(), ex);
        return ArchiveResult.AuthorizeForArchiveDirectoryFailed;
      }

      // Single throws if the project has no Xamarin Android target framework, or more than one.
      var frameworkId = project.TargetFrameworkIds.Single(x => x.IsXamarinAndroid);
      // The manifest is loaded again, and NotNull asserts the same condition that
      // CheckProjectConfiguration reports as a message.
      var manifest = AndroidManifest.Load(project).NotNull("manifest != null");
      var packageName = GetCanonicalPackageName(manifest);
      var currentConfiguration = project.ProjectProperties.TryGetConfiguration<ICSharpProjectConfiguration>(frameworkId);
      var outputDirectory = project.GetOutputDirectory(frameworkId).NotNull("project.GetOutputDirectory(targetFramework)");
      // Null when unsigned; WriteMetadata and CopyArchive treat any non-null name as a signed
      // archive.
      var keyStoreName = signed ? XamarinUtils.GetRequestedAndroidProjectProperty(project, "AndroidSigningKeyStore") : null;

      // Write the archive.xml file
      WriteMetadata(project, keyStoreName, manifest, packageName, currentConfiguration, targetDir, stamp);

      // And copy the archive
      // If we signed, then we have a *-Signed.* file. Delete unsigned APK/AAB files, then rename
      CopyArchive(targetDir, outputDirectory.ToNativeFileSystemPath(), packageName, keyStoreName, archiveType);

      return ArchiveResult.Success;
    }

    public ProjectArchiveInfo GetInfoFor(IProject project)
    {
      var archiveType = AndroidPackingTools.GetCurrentAndroidArchiveType(project);
      // Any archive type other than Aab is described as an APK.
      if (archiveType == AndroidArchiveType.Aab)
        return new ProjectArchiveInfo(project.Name, XamarinThemedIcons.XamarinArchiveAab.Id,
          XamarinThemedIcons.XamarinArchiveAab64.Id, archiveType.ToExtension(), "Android Application Bundle");

      return new ProjectArchiveInfo(project.Name, XamarinThemedIcons.XamarinArchiveApk.Id,
        XamarinThemedIcons.XamarinArchiveApk64.Id, archiveType.ToExtension(), "Android package");
    }

    /// <summary>
    /// Yields ArchivesRoot/&lt;yyyy-MM-dd&gt;/&lt;project name&gt; &lt;M-dd-yy h.mm
    /// tt&gt;.&lt;ext&gt;archive; an APK project named Demo gets a folder ending in ".apkarchive".
    /// The invariant culture keeps the names independent of the user's locale, and two archives
    /// made within the same minute map to the same folder.
    /// </summary>
    private static FileSystemPath CalculateArchiveDirectory([NotNull] IProject project, DateTime stamp, AndroidArchiveType androidArchiveType)
    {
      var date = stamp.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
      var time = stamp.ToString("M-dd-yy h.mm tt", CultureInfo.InvariantCulture);
      var folderName = project.Name + " " + time + "." + androidArchiveType.ToExtension() + "archive";
      return AndroidProjectArchiveLoader.ArchivesRoot / date / folderName;
    }

    /// <summary>
    /// Builds the XML in memory without touching disk. LastUsedKeystore is added only when a
    /// keystore name is given, and Configuration only when a configuration was resolved. Status is
    /// written empty.
    /// </summary>
    public static XDocument CreateArchiveXml([NotNull] IProject project, [CanBeNull] string keyStoreName, [NotNull] AndroidManifest manifest, [NotNull] string packageName, [CanBeNull] ICSharpProjectConfiguration configuration, DateTime stamp)
    {
      var archiveElement = new XElement("Archive");
      archiveElement.Add(new XElement("Name", project.Name));
      archiveElement.Add(new XElement("PackageName", packageName));
      archiveElement.Add(new XElement("PackageVersionCode", manifest.VersionCode));
      archiveElement.Add(new XElement("PackageVersionName", manifest.VersionName));
      archiveElement.Add(new XElement("CreationDate", stamp.ToUniversalTime().Ticks));
      archiveElement.Add(new XElement("SolutionName", project.GetSolution().Name));
      archiveElement.Add(new XElement("SolutionPath", project.GetSolution().SolutionFilePath.FullPath));
      archiveElement.Add(new XElement("Status", string.Empty));
      archiveElement.Add(new XElement("ProjectID", project.Guid.ToUpperCurlyString()));
      // Each project type GUID is written upper-case in braces, and the GUIDs are joined with
      // semicolons.
      archiveElement.Add(new XElement("ProjectTypeGuids", project.ProjectProperties.ProjectTypeGuids.Select(static x => x.ToUpperCurlyString()).AggregateString(";")));

      // If signed, has a LastUsedKeyStore element, which is just the name
      if (keyStoreName != null)
        archiveElement.Add(new XElement("LastUsedKeystore", keyStoreName));
      
      if (configuration is not null)
      {
        var configurationElement = new XElement("Configuration");
        configurationElement.Add(new XElement("DebugMode", configuration.DebugSymbols));
        archiveElement.Add(configurationElement);
      }
      
      var archiveContents = new XDocument();
      archiveContents.Add(archiveElement);
      return archiveContents;
    }

    /// <summary>
    /// The archive directory must already exist; XDocument.Save replaces any earlier archive.xml
    /// there.
    /// </summary>
    public static void WriteMetadata(
      [NotNull] IProject project,
      [CanBeNull] string keyStoreName, 
      [NotNull] AndroidManifest manifest, 
      [NotNull] string packageName,
      [CanBeNull] ICSharpProjectConfiguration configuration,
      [NotNull] FileSystemPath archiveDirectory,
      DateTime stamp)
    {
      var archiveContents = CreateArchiveXml(project, keyStoreName, manifest, packageName, configuration, stamp);
      var xmlPath = archiveDirectory / "archive.xml";
      archiveContents.Save(xmlPath.FullPath);
    }

    // Enumerate over archive outputs. For each output:
    //  - For APK, copy to archive directory, named $packagename$.apk, e.g. org.nativescript.HelloWorld.apk
    //  - For APK, if applicable, copy to "abi-apks" directory, named $packagename$-$abi$.apk, e.g.
    //    org.nativescript.HelloWorld-x86_64.apk
    //    org.nativescript.HelloWorld-arm64-v8a.apk
    //  - For AAB, copy to archive directory, named $packagename$.aab, e.g. org.nativescript.HelloWorld.aab
    // If outputDirectory contains .apk etc that starts with packageName then copy it to archiveDirectory
    // Packages could have either dashes or underscores between components, depending on toolchain.
    // If copying -signed.apk, rename to be the same as .apk
    // If we sign it, we have 4 files in the output directory.
    // We want to delete the 2 unsigned, and rename the 2 signed
    private static void CopyArchive(
      [NotNull] FileSystemPath archiveDirectory,
      [NotNull] FileSystemPath outputDirectory,
      [NotNull] string packageName,
      [CanBeNull] string keyStoreName,
      AndroidArchiveType androidArchiveType)
    {
      var extension = androidArchiveType.ToExtension();
      // Only files directly in the output directory with the archive's extension are considered.
      var outputs = outputDirectory.GetChildFiles("*." + extension);

      // If we signed an APK, delete the unsigned APK and rename the signed APK
      if (keyStoreName != null)
      {
        // The first pass deletes every output without the -Signed suffix, and the second strips
        // the suffix with overwrite. For example, "com.demo-Signed.apk" becomes "com.demo.apk".
        foreach (var output in outputs)
          if (!output.Name.EndsWith(@"-Signed." + extension, StringComparison.InvariantCulture))
            output.DeleteFile();

        foreach (var output in outputs)
          if (output.Name.EndsWith(@"-Signed." + extension, StringComparison.InvariantCulture))
          {
            var newName = output.Name.Replace(@"-Signed." + extension, @"." + extension);
            output.MoveFile(output.Directory/ newName, true);
          }

        // Re-read because the earlier listing still names the deleted and pre-rename files.
        outputs = outputDirectory.GetChildFiles("*." + extension);
      }
      
      // A file is taken when its name, or its name with underscores turned into dashes, starts
      // with the package name, ignoring case. An exact match goes to the archive root and any
      // longer name goes to abi-apks. For package "com.demo", "com.demo.apk" lands in the root and
      // "com.demo-arm64-v8a.apk" in abi-apks.
      foreach (var output in outputs)
      {
        // Underscores are replaced with dashes for the abi packages
        // Also note that StartsWith (using ignore case) doesn't work. For example, "org.nativescript.HelloWorldXXX.apk"
        // also matches "org.nativescript.HelloWorld.apk", but needs to be copied to a different directory
        var name = output.NameWithoutExtension;
        var dashName = output.NameWithoutExtension.Replace("_", "-");
        if (name.StartsWith(packageName, StringComparison.OrdinalIgnoreCase) ||
            dashName.StartsWith(packageName, StringComparison.OrdinalIgnoreCase))
        {
          // Keeps the original file name, underscores included; only the match test uses the
          // dashed form.
          var outputNameToCopy = output.NameWithoutExtension + "." + extension;
          if (name.Equals(packageName, StringComparison.OrdinalIgnoreCase) ||
              dashName.Equals(packageName, StringComparison.OrdinalIgnoreCase))
          {
            output.CopyFile(archiveDirectory / outputNameToCopy, true);
          }
          else
          {
            // Created only when a per-ABI output is found, and named abi-apks even for AAB
            // archives.
            var abiDir = archiveDirectory / "abi-apks";
            if (!abiDir.ExistsDirectory)
              abiDir.CreateDirectory();
            output.CopyFile(abiDir / outputNameToCopy, true);
          }
        }
      }
    }

    /// <summary>
    /// Splits on dots, dropping empty segments, replaces every character outside letters, digits
    /// and underscore with an underscore, and prefixes "x" to segments that start with a digit or
    /// underscore. For example, "1app.my-pkg" becomes "x1app.my_pkg", and a single segment "demo"
    /// is doubled to "demo.demo". Input with no segments at all, such as "...", yields an empty
    /// string.
    /// </summary>
    [NotNull]
    private static string GetCanonicalPackageName([NotNull] AndroidManifest manifest)
    {
      // Lots of details in
      // https://developer.android.com/guide/topics/manifest/manifest-element#package
      var originalPackageName = manifest.PackageName;
      if (originalPackageName == null)
        return string.Empty;

      var fragments = originalPackageName.Split(new[] {'.'}, StringSplitOptions.RemoveEmptyEntries);
      for (var i = 0; i < fragments.Length; i++)
      {
        fragments[i] = Regex.Replace(fragments[i], "[^A-Za-z0-9_]", "_");
        // RemoveEmptyEntries guarantees each segment has a first character, so index 0 is in
        // range.
        if (char.IsDigit(fragments[i], 0) || fragments[i][0] == '_')
          fragments[i] = "x" + fragments[i];
      }

      if (fragments.Length == 1)
        return fragments[0] + "." + fragments[0];
      return string.Join(".", fragments);
    }
  }
}
