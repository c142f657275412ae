/*
 * Converts between NuGet and PowerShell types and the protocol model types used with the backend.
 * ToRd maps the nullable conflict and dependency enums one to one, passes null through, and throws
 * for unlisted values. FromRd turns protocol output into the package, binding, project and
 * completion objects that PowerShell sees. The object overload dispatches on runtime type and
 * returns anything it does not recognize as is. Project conversion resolves through the DTE
 * implementation in PsModuleExecutionContext, so it works only after that has been initialized.
 */
using System;
using System.Linq;
using System.Management.Automation;
using System.Xml.Linq;
using JetBrains.EnvDTE.Client;
using JetBrains.EnvDTE.Client.Impl.ProjectModelImpl;
using JetBrains.Rider.Model;
using JetBrains.Rider.PMC.PowerShell.Execution;
using JetBrains.Rider.PMC.PowerShell.Model;
using NuGet.Frameworks;
using NuGet.PackageManagement;
using NuGet.PackageManagement.PowerShellCmdlets;
using NuGet.PackageManagement.VisualStudio;
using NuGet.ProjectManagement;
using NuGet.Resolver;
using NuGet.Runtime;

namespace JetBrains.Rider.PMC.PowerShell.Util
{
    public static class ModelExtensions
    {
        public static RdFileConflictAction? ToRd(this FileConflictAction? action)
        {
            // A value outside the five named members, such as a cast integer, reaches the discard
            // arm and throws ArgumentOutOfRangeException.
            return action switch
            {
                FileConflictAction.Ignore => RdFileConflictAction.Ignore,
                FileConflictAction.IgnoreAll => RdFileConflictAction.IgnoreAll,
                FileConflictAction.Overwrite => RdFileConflictAction.Overwrite,
                FileConflictAction.OverwriteAll => RdFileConflictAction.OverwriteAll,
                FileConflictAction.PromptUser => RdFileConflictAction.PromptUser,
                null => null,
                _ => throw new ArgumentOutOfRangeException(nameof(action), action, null)
            };
        }

        public static RdDependencyBehavior? ToRd(this DependencyBehavior? action)
        {
            // Same pattern as the conflict mapping: null stays null and unnamed values throw.
            return action switch
            {
                DependencyBehavior.Lowest => RdDependencyBehavior.Lowest,
                DependencyBehavior.Highest => RdDependencyBehavior.Highest,
                DependencyBehavior.HighestMinor => RdDependencyBehavior.HighestMinor,
                DependencyBehavior.HighestPatch => RdDependencyBehavior.HighestPatch,
                DependencyBehavior.Ignore => RdDependencyBehavior.Ignore,
                null => null,
                _ => throw new ArgumentOutOfRangeException(nameof(action), action, null)
            };
        }

        public static object FromRd(this RdPowerShellOutputType obj)
        {
            // Arms are tried in order and the first matching type wins; a null or unrecognized
            // value falls to the discard arm and is returned unchanged.
            return obj switch 
            {
                RdPowerShellRemotePackage package => package.FromRd(),
                RdPowerShellUpdatePackage package => package.FromRd(),
                RdPowerShellInstalledPackage package => package.FromRd(),
                RdPowerShellPackage package => package.FromRd(),
                RdAssemblyBinding binding => binding.FromRd(),
                RdProject project => project.FromRd(),
                RdCompletionResult result => result.FromRd(),
                _ => obj
            };
        }

        public static CompletionResult FromRd(this RdCompletionResult result)
        {
            // Every result is typed ParameterValue, whatever the backend sent.
            return new CompletionResult(
                result.CompletionText,
                result.ListItemText,
                CompletionResultType.ParameterValue,
                result.ToolTip);
        }

        public static IScriptPackageFile FromRd(this RdScriptPackageFile file)
        {
            // The target framework string goes straight to the NuGetFramework constructor rather
            // than through a parser.
            return new ScriptPackageFile(file.Path, new NuGetFramework(file.TargetFramework));
        }

        public static InitScriptExecutionRequest FromRd(this RdInitScriptExecutionRequest request)
        {
            var scriptPath = request.ScriptPath;
            var installPath = request.InstallPath;
            var toolsPath = request.ToolsPath;
            var scriptPackage = request.ScriptPackage.FromRd();
            // The project is optional: null stays null, and any other value is resolved through
            // DTE.
            var project = (request.Project?.FromRd());
            return new InitScriptExecutionRequest(scriptPath, installPath, toolsPath, scriptPackage, project);
        }

        private static IScriptPackage FromRd(this RdScriptPackage scriptPackage) =>
            new ScriptPackage(scriptPackage.Id, scriptPackage.Version, scriptPackage.InstallPath);

        /// <summary>
        /// Each version string goes through NuGetVersion.Parse, which throws on an invalid version;
        /// Select is deferred, so that error surfaces wherever the versions are enumerated.
        /// </summary>
        private static PowerShellPackage FromRd(this RdPowerShellPackage package) =>
            new (package.Versions.Select(NuGet.Versioning.NuGetVersion.Parse),
                package.Id, package.AllVersions, package.LicenseUrl);

        private static PowerShellRemotePackage FromRd(this RdPowerShellRemotePackage package) =>
            new (package.Versions.Select(NuGet.Versioning.NuGetVersion.Parse),
                package.Id, package.AllVersions, package.LicenseUrl, package.Description);

        private static PowerShellUpdatePackage FromRd(this RdPowerShellUpdatePackage package) =>
            new (package.Versions.Select(NuGet.Versioning.NuGetVersion.Parse),
                package.Id, package.AllVersions, package.LicenseUrl, package.Description, package.ProjectName);

        private static PowerShellInstalledPackage FromRd(this RdPowerShellInstalledPackage package) =>
            new (package.Versions.Select(NuGet.Versioning.NuGetVersion.Parse),
                package.Id, package.AllVersions, package.LicenseUrl, package.ProjectName);

        /// <summary>
        /// The binding arrives as an XML string and is parsed into an element first; malformed XML
        /// throws from XElement.Parse.
        /// </summary>
        private static AssemblyBinding FromRd(this RdAssemblyBinding rdBinding) =>
            AssemblyBinding.Parse(XElement.Parse(rdBinding.XmlString));

        /// <summary>
        /// Looks the project up by its id through DTE, which throws InvalidOperationException
        /// before DTE setup has finished.
        /// </summary>
        private static ProjectImplementation FromRd(this RdProject project) =>
            PsModuleExecutionContext.DTE.GetProject(new ProjectItemModel(project.Id));
    }
}
