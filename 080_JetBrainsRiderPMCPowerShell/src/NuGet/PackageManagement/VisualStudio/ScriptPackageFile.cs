using NuGet.Frameworks;

namespace NuGet.PackageManagement.VisualStudio
{
    /// <summary>
    /// One file of a script's package: its path inside the package and the framework of the
    /// folder it is in.
    /// </summary>
    internal class ScriptPackageFile : IScriptPackageFile
    {
        public ScriptPackageFile(string path, NuGetFramework targetFramework)
        {
            Path = path;
            TargetFramework = targetFramework;
        }

        public string Path { get; }

        public NuGetFramework TargetFramework { get; }
    }
}
