using System.Collections.Generic;
using System.Linq;
using JetBrains.Rider.PMC.PowerShell;
using JetBrains.Rider.PMC.PowerShell.Model;
using JetBrains.Rider.PMC.PowerShell.Util;

namespace NuGet.PackageManagement.VisualStudio
{
    /// <summary>
    /// The package whose script runs, as the script sees it; its assembly references and files are
    /// read by the IDE backend, which has the package, when the script asks for them.
    /// </summary>
    internal class ScriptPackage : IScriptPackage
    {
        public ScriptPackage(string id, string version, string installPath)
        {
            Id = id;
            Version = version;
            InstallPath = installPath;
        }

        public string Id { get; }

        public string Version { get; }

        public string InstallPath { get; }

        public IEnumerable<IPackageAssemblyReference> AssemblyReferences =>
            PsModuleExecutionContext.BackendModel.GetPackageAssemblyReferences.Sync(ToRd())
                .Select(path => new PackageAssemblyReference(path));

        public IEnumerable<IScriptPackageFile> GetFiles() =>
            PsModuleExecutionContext.BackendModel.GetPackageFiles.Sync(ToRd()).Select(file => file.FromRd());

        private RdScriptPackage ToRd() => new(Id, Version, InstallPath);
    }
}
