/*
 * Exports a built Android package into a new export directory, either copying it as-is or aligning
 * and signing it with a keystore first. Execute posts a start message and queues the real work on
 * the shell task queue, so the caller is not blocked. ExecuteOnBackground rejects an existing
 * output directory, collects any per-ABI APKs and then copies or signs each package. Success or
 * failure is reported through OnFinish. Progress text goes through OnOutput, and RedirectOutput
 * feeds packing-tool output into it.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Xamarin.Archives;
using JetBrains.Rider.Backend.Util;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android.Archives
{
  public class AndroidPublishArchiveExecutor : PublishArchiveExecutor
  {
    [NotNull] private readonly AndroidProjectArchive myArchive;
    /// <summary>
    /// When null, no signing is done and the packages are copied with their existing signature.
    /// </summary>
    [CanBeNull] private readonly AndroidKeystoreEntry myKeystore;
    /// <summary>
    /// A null password is passed to the signing tools as an empty string.
    /// </summary>
    [CanBeNull] private readonly string myPassword;
    private readonly AndroidArchiveType myArchiveType;

    public AndroidPublishArchiveExecutor([NotNull] AndroidProjectArchive archive,
      [NotNull] FileSystemPath exportPath, AndroidArchiveType archiveType,
      [CanBeNull] AndroidKeystoreEntry keystore = null, [CanBeNull] string password = null)
      : base(exportPath)
    {
      myArchive = archive;
      myArchiveType = archiveType;
      myKeystore = keystore;
      myPassword = password;
    }

    public override string ActionName =>
      Resources.Strings.Show_File_Text.Format(AndroidPackingTools.ToExtension(myArchiveType).ToUpper().NON_LOCALIZABLE());

    public override void Execute(Lifetime lifetime)
    {
      OnOutput(
        $"Start creating {AndroidPackingTools.ToExtension(myArchiveType).ToUpper()} file...\n");
      // Any exception from the background work is logged, its message is shown, and the export is
      // finished as failed.
      Shell.Instance.Locks.Tasks.Queue(lifetime, () =>
      {
        try
        {
          ExecuteOnBackground(lifetime);
        }
        catch (Exception e)
        {
          ILoggerEx.LogExceptionSilently(Logger.GetLogger<AndroidPublishArchiveExecutor>(), e);
          OnOutput(e.Message);
          OnFinish(false);
        }
      });
    }

    private void ExecuteOnBackground(Lifetime lifetime)
    {
      // An existing directory aborts the export rather than writing into it, so the later
      // non-overwriting copies start from an empty folder.
      if (ExportPath.ExistsDirectory)
      {
        OnOutput($"Output directory '{ExportPath}' already exists!");
        OnFinish(false);
        return;
      }

      ExportPath.CreateDirectory();

      var packagesToExportSuccessfully = false;
      // For example, package name "App" gives Root/App.<ext>, with the extension taken from the
      // archive type.
      var baseApkPackagePath = myArchive.Root / (myArchive.PackageName + "." + AndroidPackingTools.ToExtension(myArchiveType));
      var sourceAbiApkPackages = GetSourceAbiApkPackages();
      if (myKeystore == null)
      {
        OnOutput("Skipping signing, using existing signature");
        packagesToExportSuccessfully = CopyPackage(baseApkPackagePath);
        // The &= keeps the result false once any copy fails, but the remaining packages are still
        // copied.
        foreach (var sourceAbiApkPackage in sourceAbiApkPackages)
          packagesToExportSuccessfully &= CopyPackage(sourceAbiApkPackage);
      }
      else
      {
        OnOutput("Signing package(s)...");
        // Signing stops early only when the base package is missing and there are also no ABI
        // APKs.
        if (baseApkPackagePath.Exists != FileSystemPath.Existence.File && sourceAbiApkPackages.IsEmpty())
        {
          OnOutput($"[FAILED] Package '{baseApkPackagePath}' is not found");
          OnFinish(false);
          return;
        }

        OnOutput($"Package: '{baseApkPackagePath}'");
        var password = myPassword ?? string.Empty;
        var signedPackagePath = AlignAndSignPackage(lifetime, baseApkPackagePath, myKeystore, password);
        // An empty path means aligning or signing the base package failed. In that case no ABI
        // package is processed.
        if (!signedPackagePath.IsEmpty)
        {
          packagesToExportSuccessfully = CopyPackage(signedPackagePath);
          foreach (var sourceAbiApkPackage in sourceAbiApkPackages)
          {
            var signedAbiApkPackagePath = AlignAndSignPackage(lifetime, sourceAbiApkPackage, myKeystore, password);
            // Short-circuiting skips the copy when signing this ABI package failed.
            packagesToExportSuccessfully &= !signedAbiApkPackagePath.IsEmpty && CopyPackage(signedAbiApkPackagePath);
          }
        }
        else
          packagesToExportSuccessfully = false;
      }

      OnOutput("\n[" + (packagesToExportSuccessfully ? "DONE" : "FAILED") + "]");
      OnFinish(packagesToExportSuccessfully);
    }

    private List<FileSystemPath> GetSourceAbiApkPackages()
    {
      var filesSourcePaths = new List<FileSystemPath>();
      // Only APK archives have per-ABI splits collected. Any other archive type yields an empty
      // list.
      if (myArchiveType != AndroidArchiveType.Apk)
        return filesSourcePaths;
      var abiFolderPath = myArchive.Root / "abi-apks";
      if (abiFolderPath.ExistsDirectory)
        filesSourcePaths.AddRange(abiFolderPath.GetChildFiles("*.apk"));
      return filesSourcePaths;
    }

    private bool CopyPackage([NotNull] FileSystemPath sourceArchivePath)
    {
      // The extension is replaced by the archive type's one. A temporary "App.apk_signed" has the
      // base name "App", so it is exported as App.apk.
      var destinationArchivePath = ExportPath / (sourceArchivePath.NameWithoutExtension + "." +
                                                 AndroidPackingTools.ToExtension(myArchiveType));
      OnOutput($"Copy '{sourceArchivePath}' -> {destinationArchivePath}");
      try
      {
        // Only IO errors are turned into a false result. Any other exception propagates to the
        // handler in Execute.
        sourceArchivePath.CopyFile(destinationArchivePath, false);
        return true;
      }
      catch (System.IO.IOException ioex)
      {
        OnOutput("IO Error: " + ioex.Message);
      }

      return false;
    }

    private FileSystemPath AlignAndSignPackage(Lifetime lifetime, [NotNull] FileSystemPath sourcePackagePath, [NotNull] AndroidKeystoreEntry keystore, [NotNull] string password)
    {
      // The temporary directory is tied to the lifetime, and the intermediate files are written
      // into it.
      var temporaryCalculationsDirectory = FileSystemDefinition.CreateTemporaryDirectory(lifetime, null);
      var alignedMiddlePackagePath =
        temporaryCalculationsDirectory / (sourcePackagePath.NameWithoutExtension + "." +
                                          AndroidPackingTools.ToExtension(myArchiveType) + "_aligned");
      var signedMiddlePackagePath =
        temporaryCalculationsDirectory / (sourcePackagePath.NameWithoutExtension + "." +
                                          AndroidPackingTools.ToExtension(myArchiveType) + "_signed");
      // For APK, the source is zip-aligned first and the aligned copy is signed. For AAB, the
      // source itself is signed into the signed path. Any tool failure returns Empty.
      if (myArchiveType == AndroidArchiveType.Apk)
      {
        if (!AndroidPackingTools.ZipAlignPackage(sourcePackagePath, alignedMiddlePackagePath, RedirectOutput))
          return FileSystemPath.Empty;
        if (!AndroidPackingTools.SignApkPackage(alignedMiddlePackagePath, signedMiddlePackagePath, keystore, password, RedirectOutput))
          return FileSystemPath.Empty;
      }
      else if (myArchiveType == AndroidArchiveType.Aab)
      {
        if (!AndroidPackingTools.SignAabPackage(sourcePackagePath, signedMiddlePackagePath, keystore, password, RedirectOutput))
          return FileSystemPath.Empty;
        if (!AndroidPackingTools.ZipAlignPackage(sourcePackagePath, alignedMiddlePackagePath, RedirectOutput))
          return FileSystemPath.Empty;
      }

      // The result still lies in the temporary directory, so the caller must copy it out with
      // CopyPackage.
      return signedMiddlePackagePath;
    }

    /// <summary>
    /// Matches the output-callback shape that the AndroidPackingTools methods take.
    /// </summary>
    private void RedirectOutput([CanBeNull] string message)
    {
      OnOutput(message);
    }
  }
}
