/*
 * Gives PowerShell a unique name for an EnvDTE project wrapped in a PSObject. A project whose Kind
 * matches the web-site type GUID keeps its plain Name. Any other project asks the backend
 * synchronously for a name built from the project's name and full path.
 */
using System;
using System.Management.Automation;
using JetBrains.EnvDTE.Client;
using JetBrains.EnvDTE.Client.Impl.ProjectModelImpl;
using JetBrains.Annotations;
using JetBrains.Rider.PMC.PowerShell.Model;
using EnvDTEProject = EnvDTE.Project;

namespace JetBrains.Rider.PMC.PowerShell.Util
{
    public static class ProjectExtensions
    {
        private const string WebSiteProjectTypeGuid = @"{E24C65DC-7377-472B-9ABA-BC803B73C61A}";

        [UsedImplicitly]
        public static string GetCustomUniqueName(this PSObject psObject) =>
            GetCustomUniqueName((EnvDTEProject)psObject.BaseObject);

        private static string GetCustomUniqueName(this EnvDTEProject envDTEProject)
        {
            if (envDTEProject.IsWebSite())
            {
                return envDTEProject.Name;
            }

            var file = envDTEProject.FullName;
            var name = envDTEProject.Name;
            // Depends on BackendModel, which is assigned during initialization.
            return PsModuleExecutionContext.BackendModel.GetProjectName.Sync(new GetProjectNameArgs(name, file));
        }

        /// <summary>
        /// A null project or a null Kind counts as not a web site, and the GUID comparison ignores
        /// case.
        /// </summary>
        private static bool IsWebSite(this EnvDTEProject envDTEProject) => envDTEProject != null
                                                                          && envDTEProject.Kind != null
                                                                          && envDTEProject.Kind.Equals(
                                                                              WebSiteProjectTypeGuid,
                                                                              StringComparison.OrdinalIgnoreCase);
    }
}
