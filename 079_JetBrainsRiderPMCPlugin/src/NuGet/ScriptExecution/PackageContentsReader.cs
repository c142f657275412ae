using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using NuGet.Frameworks;
using NuGet.Packaging;

namespace JetBrains.Rider.PMC.Plugin.NuGet.ScriptExecution;

/// <summary>
/// Reads the contents of a package in its install folder: its init script, the assemblies it
/// references, and its files with the framework each is for.
/// </summary>
public static class PackageContentsReader
{
    private const string InitScript = "tools/init.ps1";

    /// <summary>The init script's path relative to the package's folder; null if the package has none.</summary>
    public static Task<string?> GetInitScriptPathAsync(string installPath, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        return Task.FromResult(File.Exists(Path.Combine(installPath, InitScript)) ? InitScript : null);
    }

    /// <summary>The assemblies in the package's lib folders, relative to the package's folder.</summary>
    public static List<string> GetPackageAssemblyReferences(RdScriptPackage package)
    {
        using var reader = new PackageFolderReader(package.InstallPath);
        return reader.GetLibItems().SelectMany(group => group.Items)
            .Where(item => item.EndsWith(".dll", System.StringComparison.OrdinalIgnoreCase)).ToList();
    }

    /// <summary>The files of the package, each with the framework of its lib, content or tools folder (empty where it names none).</summary>
    public static List<RdScriptPackageFile> GetPackageFiles(RdScriptPackage package)
    {
        using var reader = new PackageFolderReader(package.InstallPath);
        return reader.GetFiles().Select(file => new RdScriptPackageFile(file, FrameworkOf(file))).ToList();
    }

    private static string FrameworkOf(string file)
    {
        var parts = file.Split('/');
        if (parts.Length < 3 || !new[] { "lib", "content", "tools", "build" }.Contains(parts[0].ToLowerInvariant()))
            return "";
        var framework = NuGetFramework.ParseFolder(parts[1]);
        return framework.IsUnsupported ? "" : framework.GetShortFolderName();
    }
}
