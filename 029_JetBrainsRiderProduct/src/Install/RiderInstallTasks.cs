/*
 * Build steps that shape the installed product: where each package is extracted, how the app hooks
 * into the OS shell, which assembly gets ngen'd, and a rewrite of relative paths inside deps.json
 * files after extraction. Each step takes build artifacts as parameters and returns a new
 * artifact; the steps share only the title constants and the RiderLocations paths. The deps.json
 * step runs only for a pure extraction. It scans every plugin's DotFiles folder plus the profiler
 * tool folder, resolves each quoted "NetCore/..." reference against several candidate locations,
 * and writes back a path relative to where the file was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Install;
using JetBrains.Application.BuildScript.Install.Hacks;
using JetBrains.Application.BuildScript.Install.Launcher;
using JetBrains.Application.Components;
using JetBrains.Application.Install.Ngen;
using JetBrains.Build;
using JetBrains.Diagnostics;
using JetBrains.Rider.Backend.BuildScript;
using JetBrains.Rider.Backend.Install;
using JetBrains.Rider.Product.BuildScript;
using JetBrains.Rider.Product.Installer;
using JetBrains.Util;
using JetBrains.Util.DevEnv;
using JetBrains.Util.Special;

namespace JetBrains.Rider.Product.Install;

public static class RiderInstallTasks
{
  private const string ProductTitlePrefix = "JetBrains ";
  private const string ProductTitleShort = "Rider";
  /// <summary>
  /// Composes to "JetBrains Rider"; the OS integration step uses it as the file type name in
  /// association labels and the folder context menu title.
  /// </summary>
  private const string ProductTitle = $"{ProductTitlePrefix}Rider";

  /// <summary>
  /// Main packages go to the product's DotFiles folder. A bundled package owned by exactly one
  /// bundled product goes to that owner's DotFiles folder. One shared by several owners goes to the
  /// common plugins DotFiles folder, so it is extracted once. A bundled pair matching neither owner
  /// filter, such as one with no owners, gets no entry here.
  /// </summary>
  [BuildStep]
  public static IEnumerable<ExtractPackageRelativePath> DefinePackagesLayout(RiderProductPackagesArtifact[] mainPackages,
    MergeableRiderBundledProductsPackagesArtifact[] bundledPackages, ILogger logger)
  {
    var packagesToExtract = new List<ExtractPackageRelativePath>();

    logger.Verbose(
      $"Defining packages extract folder for {ProductTitleShort} to {RiderLocations.DotFilesFolder}. Packages: {mainPackages.SelectMany(mpkg => mpkg.PackageIdentities).QuoteSetIfNeeded()}.");
    packagesToExtract.AddRange(
      mainPackages.SelectMany(mpkg => mpkg.PackageIdentities.Select(id =>
        new ExtractPackageRelativePath(id, RiderLocations.DotFilesFolder))));

    var singleOwnerPackages = bundledPackages.Where(pair => pair.OwnersSorted.IsSingle());
    foreach (var pair in singleOwnerPackages)
    {
      // Single() cannot throw here because the filter above kept only pairs with one owner.
      var bundled = pair.OwnersSorted.Single();
      logger.Verbose(
        $"Defining packages extract folder for {bundled} to {bundled.DotFilesFolder}. Packages: {pair.PackageIdentities.QuoteSetIfNeeded()}.");
      packagesToExtract.AddRange(
        pair.PackageIdentities.Select(id => new ExtractPackageRelativePath(id, bundled.DotFilesFolder)));
    }

    var multipleOwnerPackages = bundledPackages.Where(pair => pair.OwnersSorted.HasMultiple());
    foreach (var pair in multipleOwnerPackages)
    {
      logger.Verbose(
        $"Defining packages extract folder for {pair.OwnersSorted.QuoteListIfNeeded()} to {RiderLocations.PluginsCommonDotFilesFolder}. Packages: {pair.PackageIdentities.QuoteSetIfNeeded()}.");
      packagesToExtract.AddRange(
        pair.PackageIdentities.Select(
          id => new ExtractPackageRelativePath(id, RiderLocations.PluginsCommonDotFilesFolder)));
    }

    return packagesToExtract;
  }

  [BuildStep]
  public static StandaloneLauncherHostOsIntegration DefineOsIntegration()
  {
    const string dotFileTypeName = ProductTitle;
    // Evaluates to "Open Folder as JetBrains Rider Project" and is used for both the folder and
    // the folder-background menu entries.
    const string dotContextMenuTitle = "Open Folder as " + dotFileTypeName + " Project";


    // Entries that pass only an extension and an icon get no explicit type name; solution and
    // project-like extensions are labelled "JetBrains Rider Solution" or "JetBrains Rider
    // Project".
    FileAssociationEntry[] fileAssociations =
    {
      FileAssociationEntry.RegisterAssociation(".sln", $"{dotFileTypeName} Solution", icon: "resources/icons/sln.ico"),
      FileAssociationEntry.RegisterAssociation(".cs", icon: "resources/icons/cs.ico"),
      FileAssociationEntry.RegisterAssociation(".vb", icon: "resources/icons/vb.ico"),
      FileAssociationEntry.RegisterAssociation(".fs", icon: "resources/icons/fs.ico"),
      FileAssociationEntry.RegisterAssociation(".fsi", icon: "resources/icons/fsx.ico"),
      FileAssociationEntry.RegisterAssociation(".fsx", icon: "resources/icons/fsx.ico"),
      FileAssociationEntry.RegisterAssociation(".xaml", icon: "resources/icons/bxaml.ico"),
      FileAssociationEntry.RegisterAssociation(".asax", icon: "resources/icons/aspnet.ico"),
      FileAssociationEntry.RegisterAssociation(".ascx", icon: "resources/icons/aspnet.ico"),
      FileAssociationEntry.RegisterAssociation(".ashx", icon: "resources/icons/aspnet.ico"),
      FileAssociationEntry.RegisterAssociation(".asmx", icon: "resources/icons/aspnet.ico"),
      FileAssociationEntry.RegisterAssociation(".aspx", icon: "resources/icons/aspnet.ico"),
      FileAssociationEntry.RegisterAssociation(".axd", icon: "resources/icons/aspnet.ico"),
      FileAssociationEntry.RegisterAssociation(".master", icon: "resources/icons/master.ico"),
      FileAssociationEntry.RegisterAssociation(".cshtml", icon: "resources/icons/cshtml.ico"),
      FileAssociationEntry.RegisterAssociation(".targets", $"{dotFileTypeName} Project",
        icon: "resources/icons/msbuild.ico"),
      FileAssociationEntry.RegisterAssociation(".props", $"{dotFileTypeName} Project",
        icon: "resources/icons/msbuild.ico"),
      FileAssociationEntry.RegisterAssociation(".tasks", $"{dotFileTypeName} Project",
        icon: "resources/icons/msbuild.ico"),
      FileAssociationEntry.RegisterAssociation(".overridetasks", $"{dotFileTypeName} Project",
        icon: "resources/icons/msbuild.ico"),
      FileAssociationEntry.RegisterAssociation(".csproj", $"{dotFileTypeName} Project",
        icon: "resources/icons/csproj.ico"),
      FileAssociationEntry.RegisterAssociation(".vbproj", $"{dotFileTypeName} Project",
        icon: "resources/icons/vbproj.ico"),
      FileAssociationEntry.RegisterAssociation(".fsproj", $"{dotFileTypeName} Project",
        icon: "resources/icons/fsproj.ico"),
      FileAssociationEntry.RegisterAssociation(".hiveproj", $"{dotFileTypeName} Project",
        icon: "resources/icons/sqlproj.ico"),
      FileAssociationEntry.RegisterAssociation(".usqlproj", $"{dotFileTypeName} Project",
        icon: "resources/icons/sqlproj.ico"),
      FileAssociationEntry.RegisterAssociation(".sfproj", $"{dotFileTypeName} Project",
        icon: "resources/icons/azureproj.ico"),
      FileAssociationEntry.RegisterAssociation(".shproj", $"{dotFileTypeName} Project",
        icon: "resources/icons/shproj.ico"),
      FileAssociationEntry.RegisterAssociation(".jsproj", $"{dotFileTypeName} Project",
        icon: "resources/icons/jsproj.ico"),
      FileAssociationEntry.RegisterAssociation(".ccproj", $"{dotFileTypeName} Project",
        icon: "resources/icons/azureproj.ico"),
      FileAssociationEntry.RegisterAssociation(".njsproj", $"{dotFileTypeName} Project",
        icon: "resources/icons/njsproj.ico"),
      FileAssociationEntry.RegisterAssociation(".wapproj", $"{dotFileTypeName} Project",
        icon: "resources/icons/wapproj.ico"),
      FileAssociationEntry.RegisterAssociation(".sqlproj", $"{dotFileTypeName} Project",
        icon: "resources/icons/sqlproj.ico"),
      FileAssociationEntry.RegisterAssociation(".asaproj", $"{dotFileTypeName} Project",
        icon: "resources/icons/azureproj.ico"),
      FileAssociationEntry.RegisterAssociation(".deployproj", $"{dotFileTypeName} Project",
        icon: "resources/icons/azureproj.ico")
    };

    // If DevenvHostDiscovery finds any installed Visual Studio, an empty association list is
    // passed and none of the extensions above are registered. The folder context menus are
    // registered either way. Only a Windows x64 launcher location is declared.
    return new StandaloneLauncherHostOsIntegration(new ProductNameAndVersionArtifact("JetBrains", "JetBrains s.r.o.",
      ProductTitleShort, GlobalDefines.SemanticVersion),
      GlobalDefines.FullMarketingVersionString,
      DevenvHostDiscovery.EnumInstalledVs().Any() ? EmptyArray<FileAssociationEntry>.Instance : fileAssociations,
      new[]
      {
        DirectoryAssociationEntry.FolderContextMenu(dotContextMenuTitle, 0, null, null),
        DirectoryAssociationEntry.FolderBackgroundContextMenu(dotContextMenuTitle, 0, null, null)
      },
      true,
      new[]
      {
        new StandaloneLauncherHostOsIntegration.LauncherLocation
        {
          MsilableRuntimeId = new JetMsilableRuntimeId(JetRuntimeId.WindowsX64),
          PathRelativeToPackage = RiderLocations.WindowsLauncher64
        }
      }
    );
  }

  /// <summary>
  /// Yields at most one entry: Rider.Backend.exe in the host DotFiles folder, when that file
  /// exists. Otherwise a warning is logged and an empty list is returned.
  /// </summary>
  [BuildStep]
  public static ICollection<AssemblyToNgenInstallArtifact> ProvideAssembliesToNgen(
    ExtractPackagesToBinDir extractToBinDir, [NotNull] ProductBinariesDirArtifact binDir, ILogger logger)
  {
    _ = binDir ?? throw new ArgumentNullException(nameof(binDir));

    var hostFolder = binDir.ProductBinariesDir / RiderLocations.DotFilesFolder;
    var pluginsFolder = binDir.ProductBinariesDir / RiderLocations.PluginsFolder;
    logger.Verbose(
      $"Collecting assemblies to ngen in {hostFolder.QuoteIfNeeded()} and {pluginsFolder.QuoteIfNeeded()}");

    var result = new List<AssemblyToNgenInstallArtifact>();
    logger.CatchWarn(() =>
    {
      var ingenDll = hostFolder / "Rider.Backend.exe";
      if (ingenDll.ExistsFile)
      {
        // The file is added and the lambda returns early, so the warning below is logged only when
        // the executable is missing.
        result.Add(new AssemblyToNgenInstallArtifact(ingenDll, true,
          default(NgenArtifactKind), null));
        return;
      }

      logger.Warn($"File {ingenDll.QuoteIfNeeded()} is {ingenDll.Exists}.");
    });

    return result;
  }

  /// <summary>
  /// Always returns an empty LocalInstallPart; its work is the side effect of rewriting *.deps.json
  /// files in place.
  /// </summary>
  [BuildStep]
  public static LocalInstallPart HackDepsJson(ExtractPackagesToBinDir extractToBinDir,
    ProductBinariesDirArtifact bindir,
    Optional<ExtractPackagesToBinDirBehaviorArtifact> maybeBehavior, ILogger logger)
  {
    logger.Info($"Fixing paths in deps.json...");

    // If the behaviour artifact is absent, CanBeNull is null and null != PureExtract holds, so the
    // step is skipped just as for any other behaviour.
    if (maybeBehavior.CanBeNull?.Behavior != ExtractPackagesToBinDirBehavior.PureExtract)
    {
      logger.Verbose($"Don't apply hack because call not from installer");
      return new LocalInstallPart();
    }

    // The plugins folder and the profiler tool folder must both exist; if either is missing, an
    // error is logged and nothing is patched.
    var pluginsFolder = bindir.ProductBinariesDir / "plugins";
    if (!pluginsFolder.ExistsDirectory)
    {
      logger.Error($"Plugins folder {pluginsFolder.QuoteIfNeeded()} doesn't exist");
      return new LocalInstallPart();
    }

    var backendProfilerFolder = bindir.ProductBinariesDir / BackendProfilerTool.ToolFolder;
    if (!backendProfilerFolder.ExistsDirectory)
    {
      logger.Error($"Tool folder {backendProfilerFolder.QuoteIfNeeded()} doesn't exist");
      return new LocalInstallPart();
    }

    // Matches a quoted string that starts with NetCore/. Because . stops at a newline and .+ is
    // greedy, a match runs to the last quote on its line. The Multiline option has no effect
    // without ^ or $.
    var regexDotnetPath = new Regex(@"""NetCore/.+""", RegexOptions.Multiline | RegexOptions.Compiled);

    // Candidates are <plugin>/DotFiles for each direct subfolder of plugins, plus the profiler
    // tool folder itself.
    var globalDotFilesFolders = pluginsFolder
      .GetDirectoryEntries()
      .Select(x => x.GetAbsolutePath() / "DotFiles")
      .Concat(backendProfilerFolder);

    foreach (var directory in globalDotFilesFolders)
    {
      if (!directory.ExistsDirectory)
      {
        logger.Verbose($"Skip patching {directory} because folder doesn't exist");
        continue;
      }

      // A plugin folder plugins/<name>/DotFiles sits three levels under the binaries dir, so it
      // climbs three levels to reach lib/MelbeTraHost; any other folder climbs two.
      var dotNetCore =
        (directory.StartsWith(pluginsFolder)) ? @"../../../lib/MelbeTraHost" : @"../../lib/MelbeTraHost";

      var deps = directory.GetChildFiles("*.deps.json");
      foreach (var file in deps)
      {
        // Text and encoding are read together so the write-back below keeps the file's original
        // encoding.
        var textAndEncoding = file.ReadAllText2();
        var originalText = textAndEncoding.Text;

        // Matches are taken from the text as first read; string.Replace then rewrites every
        // occurrence of each matched value in the working copy.
        foreach (Match match in regexDotnetPath.Matches(originalText))
        {
          // For example, "NetCore/x/y.dll" with its quotes becomes NetCore/x/y.dll, which is used
          // as a relative path for every lookup below.
          var value = match.Value.Replace("\"", "");
          // First choice is the binaries dir's lib/MelbeTraHost. The new value is the relative
          // prefix plus whatever follows the first "/NetCore/" in the found path, e.g.
          // "../../../lib/MelbeTraHost/NetCore/x/y.dll" for a plugin folder.
          var fronBackendBuild = bindir.ProductBinariesDir / "lib" / "MelbeTraHost" / value;
          if (fronBackendBuild.ExistsFile)
          {
            logger.Verbose($"Found dll for deps.json in {fronBackendBuild.QuoteIfNeeded()}");
            originalText = originalText.Replace(match.Value,
              $"\"{dotNetCore}/NetCore/{fronBackendBuild.FullPath.Replace("\\", "/").Split(new[] { "/NetCore/" }, StringSplitOptions.None)[1]}\"");
            continue;
          }

          // A file next to the deps.json already resolves from the existing value, so the text is
          // left unchanged.
          var fromGlobalPatches = directory / value;
          if (fromGlobalPatches.ExistsFile)
          {
            logger.Verbose($"Found dll for deps.json in {fromGlobalPatches.QuoteIfNeeded()}");
            continue;
          }

          var found = false;
          // Products are tried in this order, and the first hit wins. For a plugin folder,
          // directory/../.. is plugins, so the first probe is plugins/<product>/DotFiles.
          foreach (var product in new[] { "dotCommon", "dotTrace.dotMemory", "dotCover", "dpa" })
          {
            var fromSibling =
              directory / ".." / ".." / product / "DotFiles" / value;
            if (fromSibling.ExistsFile)
            {
              logger.Verbose($"Found dll for deps.json in {fromSibling.QuoteIfNeeded()}");
              originalText = originalText.Replace(match.Value,
                $"\"../../{product}/DotFiles/NetCore/{fromSibling.FullPath.Replace("\\", "/").Split(new[] { "/NetCore/" }, StringSplitOptions.None)[1]}\"");
              found = true;
              break;
            }

            var fromPluginInBuild =
              directory / ".." / ".." / "plugins" / product / "DotFiles" / value;
            if (fromPluginInBuild.ExistsFile)
            {
              logger.Verbose($"Found dll for deps.json in {fromPluginInBuild.QuoteIfNeeded()}");
              originalText = originalText.Replace(match.Value,
                $"\"../../plugins/{product}/DotFiles/NetCore/{fromPluginInBuild.FullPath.Replace("\\", "/").Split(new[] { "/NetCore/" }, StringSplitOptions.None)[1]}\"");
              found = true;
              break;
            }
          }

          // An unresolved reference aborts the whole step. The current file is not written and
          // later files and folders are skipped, but files written earlier stay patched.
          if (!found)
          {
            logger.Error($"Dll for .deps.json patch not found: {value}");
            return new LocalInstallPart();
          }
        }

        logger.Verbose($"Apply patch to {file.FullPath}");
        // Writing happens only after every reference in this file has been resolved or left in
        // place; a file with no matches is rewritten unchanged.
        file.WriteAllText(originalText, textAndEncoding.Encoding);
      }
    }

    return new LocalInstallPart();
  }
}
