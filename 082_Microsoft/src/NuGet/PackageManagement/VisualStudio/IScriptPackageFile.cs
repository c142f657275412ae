using NuGet.Frameworks;

namespace NuGet.PackageManagement.VisualStudio
{
    public interface IScriptPackageFile
    {
        /// <summary>
        /// The file's path inside the package, such as "tools/init.ps1".
        /// </summary>
        string Path { get; }

        NuGetFramework TargetFramework { get; }
    }
}
