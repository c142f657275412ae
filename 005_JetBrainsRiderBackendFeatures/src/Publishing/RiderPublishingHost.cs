/*
 * Keeps the protocol's map of publishable projects, keyed by project Guid, in step with the
 * solution. The constructor fills the set of supported publish methods, then a solution-load task
 * builds an entry for every project and subscribes to change notifications; later toolset changes
 * repeat this under a fresh sequential lifetime. Project-model changes and document edits to
 * .pubxml files under Properties/PublishProfiles add, rebuild or remove a project's entry. Each
 * entry carries per-framework outputs, project-kind flags and the parsed publish profiles, whose
 * XML is searched for a fixed set of property elements regardless of namespace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers;
using JetBrains.DocumentManagers.impl;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.Application.changes;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Diagnostics;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;
using JetBrains.Core;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.Backend.Features.Publishing
{
    [SolutionComponent]
    public sealed class RiderPublishingHost
    {
        private const string PubXmlExtension = ".pubxml";
        private const string PublishProfilesFolderName = "PublishProfiles";
        private const string PropertiesFolderName = "Properties";
        private const string WebPublishMethod = nameof(WebPublishMethod);
        private const string PublishProvider = nameof(PublishProvider);
        private const string TargetFramework = nameof(TargetFramework);
        private const string LastUsedBuildConfiguration = nameof(LastUsedBuildConfiguration);
        private const string LastUsedPlatform = nameof(LastUsedPlatform);
        private const string UserName = nameof(UserName);
        private const string MSDeployPublishMethod = nameof(MSDeployPublishMethod);
        private const string SelfContained = nameof(SelfContained);
        private const string PublishReadyToRun = nameof(PublishReadyToRun);
        private const string InProc = nameof(InProc);

        private readonly ISolution mySolution;
        private readonly ChangeManager myChangeProvider;
        private readonly ISolutionToolset mySolutionToolset;
        private readonly ILogger myLogger;
        private readonly ProjectModelViewHost myProjectModelViewHost;
        private readonly IShellLocks myLocks;
        private readonly PublishableProjectsModel myPublishableProjectsModel;
        private readonly MsBuildProjectTargetContainer myProjectTargetContainer;
        private readonly NuGetInstalledPackageChecker myNuGetChecker;
        /// <summary>
        /// Set only after the first population in the load task; until then toolset change events
        /// are ignored, so an early toolset change cannot subscribe to changes before the load task
        /// does.
        /// </summary>
        private volatile bool myProjectsInitiallyPopulated;

        /// <summary>
        /// Lowercase publish method names; left empty when the toolset has no build tool, in which
        /// case every parsed profile is reported as unsupported.
        /// </summary>
        private readonly HashSet<string> mySupportedTargets = new HashSet<string>();

        public RiderPublishingHost(Lifetime lifetime,
                                   ISolution solution,
                                   ChangeManager changeProvider,
                                   ISolutionToolset solutionToolset,
                                   ILogger logger,
                                   ProjectModelViewHost projectModelViewHost,
                                   IShellLocks locks,
                                   MsBuildProjectTargetContainer projectTargetContainer,
                                   ISolutionLoadTasksScheduler scheduler)
        {
            mySolution = solution;
            myChangeProvider = changeProvider;
            mySolutionToolset = solutionToolset;
            myLogger = logger;
            myProjectModelViewHost = projectModelViewHost;
            myLocks = locks;
            myProjectTargetContainer = projectTargetContainer;
            myPublishableProjectsModel = solution.GetProtocolSolution().GetPublishableProjectsModel();
            myNuGetChecker = solution.GetComponent<NuGetInstalledPackageChecker>();

            // Each Next() terminates the lifetime handed out before it, so the Changed2
            // subscription made by the previous PopulateProjects is dropped; without this every
            // toolset change would stack another change handler.
            var toolsetSeqLifetimes = new SequentialLifetimes(lifetime);

            solutionToolset.Changed.Advise(lifetime, () =>
            {
                if (!myProjectsInitiallyPopulated)
                    return;

                ReloadSupportedTargets();

                // The read lock is held until the end of the handler lambda, covering the whole
                // repopulation.
                using var cookie = ReadLockCookie.Create();

                PopulateProjects(toolsetSeqLifetimes.Next());
            });

            // Filled at construction and again in the load task, so the set matches the toolset in
            // effect when projects are populated.
            ReloadSupportedTargets();

            scheduler.EnqueueTask(new SolutionLoadTask(GetType(), "Enqueue populate projects", SolutionLoadTaskKinds.Done,
                () =>
                {
                    ReloadSupportedTargets();
                    PopulateProjects(toolsetSeqLifetimes.Next());
                    myProjectsInitiallyPopulated = true;
                }));
        }

        /// <summary>
        /// True when either of the two WebAssembly package ids is installed in the project.
        /// </summary>
        private bool IsBlazorProject(IProject project)
        {
            //won't catch blazorwasm preloaded, prerendred
            return myNuGetChecker.IsPackageInstalled(project, "microsoft.aspnetcore.components.webassembly.devserver") ||
                   myNuGetChecker.IsPackageInstalled(project, "microsoft.aspnetcore.components.webassembly.server");
        }

        private void ReloadSupportedTargets()
        {
            // Cleared first so a toolset without a build tool leaves the set empty rather than
            // holding stale methods.
            mySupportedTargets.Clear();

            if (mySolutionToolset.GetBuildTool() == null)
                return;

            mySupportedTargets.AddItems(
                "docker",
                "filesystem",
                "kudu",
                "msdeploy",
                "msdeploypackage",
                "package");
        }

        /// <summary>
        /// Subscribes to change notifications for the given lifetime, then builds an entry for
        /// every current project; since entries are written by Guid, repeating this replaces
        /// existing entries instead of duplicating them.
        /// </summary>
        private void PopulateProjects(Lifetime lifetime)
        {
            myChangeProvider.Changed2.Advise(lifetime, args =>
            {
                foreach (var change in args.ChangeMap.GetChanges<ProjectModelChange>())
                    ProcessProjectChange(change);

                ProcessPubXmlChanges(args.ChangeMap.GetChanges<ProjectFileDocumentChange>());
            });

            foreach (var project in mySolution.GetAllProjects())
                AddPublishableProject(project);
        }

        [CanBeNull]
        private List<PublishXmlModelBase> CollectPublishProfiles(IProject project)
        {
            // Walks Properties, then PublishProfiles, skipping linked folders; if the ?. chain
            // yields null the caller substitutes an empty list. Only files whose names end with
            // ".pubxml" (case-sensitive) become profiles.
            var publishProfiles = project.GetSubFolders(PropertiesFolderName, it => !it.IsLinked).SingleItem()?
                .GetSubFolders(PublishProfilesFolderName, it => !it.IsLinked).SingleItem()?.GetSubFiles()
                .Where(it => it.Name.EndsWith(PubXmlExtension));
            return publishProfiles?.ToList(CreatePubXmlModel);
        }

        /// <summary>
        /// Requires exactly Project/Properties/PublishProfiles/name.pubxml; a profile nested deeper
        /// or placed elsewhere is not treated as a publish profile here.
        /// </summary>
        private bool IsPubXmlFile(IProjectFile projectFile)
        {
            return projectFile.Name.EndsWith(PubXmlExtension) &&
                   projectFile.ParentFolder?.Name == PublishProfilesFolderName &&
                   projectFile.ParentFolder.ParentFolder?.Name == PropertiesFolderName &&
                   projectFile.ParentFolder.ParentFolder.ParentFolder is IProject;
        }

        private bool IsDotNetCore(IProject project) =>
            project.IsDotNetCoreProject();

        private bool IsWebProject(IProject project) =>
            project.IsWebApplication() || project.IsWebProject();

        private bool IsAzureFunctionsProject(IProject project)
        {
            // Any non-empty AzureFunctionsVersion value among the requested property values marks
            // the project as Azure Functions.
            return !string.IsNullOrEmpty(project.GetRequestedProjectProperties("AzureFunctionsVersion")
                .FirstNotNull());
        }

        private PublishXmlModelBase CreatePubXmlModel(IProjectFile it)
        {
            var fileName = it.Name;
            var document = it.GetDocument();
            var filePath = document.TryGetFilePath().ToString();
            var lineCount = document.GetLineCount();
            // Large files are not parsed: over 8192 characters or 128 lines (for example a
            // 200-line profile) yields a placeholder model with empty strings and false flags that
            // still keeps the file name and path.
            if (document.GetTextLength() > 8192 || lineCount > 128)
                return new PublishXmlModel(false, false, "", "", "", "", false, null, null, false, false, fileName, filePath);

            PublishProfileParseInfo infoParseInfo;
            try
            {
                infoParseInfo = ParsePublishProfile(document);
            }
            catch (Exception x)
            {
                // A parse failure still produces a profile entry, carrying the exception message
                // instead of parsed values.
                myLogger.Warn($"Unable to parse publish profile {document}: {x}");
                return new PublishXmlInvalidModel(x.Message, fileName, filePath);
            }

            // The lookup is by lowercased method, so an absent method (empty string) is never
            // supported.
            var isPublishMethodSupported =
                mySupportedTargets.Contains(infoParseInfo.PublishMethod.ToLower());
            // && binds tighter than ||: kudu is always publishable locally, msdeploy only when
            // elevation is not required, anything else never. Example: msdeploy with
            // MSDeployPublishMethod containing InProc gives false.
            var canPublishLocally = string.Equals(
                                        infoParseInfo.PublishMethod,
                                        "kudu",
                                        StringComparison.OrdinalIgnoreCase) ||
                                    string.Equals(
                                        infoParseInfo.PublishMethod,
                                        "msdeploy",
                                        StringComparison.OrdinalIgnoreCase) &&
                                    !infoParseInfo.RequiresElevation;
            myLogger.Verbose(
                $"Found publishing target at {fileName}: provider {infoParseInfo.PublishProvider} " +
                $"method {infoParseInfo.PublishMethod} elevation {infoParseInfo.RequiresElevation}");
            // The second argument is the inverse of support, so it is true for unsupported
            // methods.
            return new PublishXmlModel(infoParseInfo.RequiresElevation, !isPublishMethodSupported,
                infoParseInfo.PublishProvider,
                infoParseInfo.PublishMethod, infoParseInfo.LastUsedBuildConfiguration, infoParseInfo.LastUsedPlatform,
                canPublishLocally, infoParseInfo.UserName, infoParseInfo.Tfw, infoParseInfo.IsSelfContained, infoParseInfo.PublishReadyToRun,
                fileName, filePath);
        }

        [NotNull]
        private PublishProfileParseInfo ParsePublishProfile(IDocument document)
        {
            var xml = new System.Xml.XmlDocument();
            // With no resolver, external entities and DTDs referenced by the profile are not
            // fetched while loading.
            xml.XmlResolver = null;
            xml.LoadXml(document.GetText());

            // SelectSingleNode takes the first match in document order, so if a property appears
            // in several groups the first wins; missing elements become empty strings for the
            // not-null fields, while UserName and TargetFramework stay null.
            var publishMethod = xml.SelectSingleNode(CreateXPathSearch(WebPublishMethod))?.InnerText ?? string.Empty;
            var publishProvider = xml.SelectSingleNode(CreateXPathSearch(PublishProvider))?.InnerText ?? string.Empty;
            var userName = xml.SelectSingleNode(CreateXPathSearch(UserName))?.InnerText;
                
            var lastUsedBuildConfiguration = xml.SelectSingleNode(CreateXPathSearch(LastUsedBuildConfiguration))?.InnerText ?? string.Empty;
            var lastUsedPlatform = xml.SelectSingleNode(CreateXPathSearch(LastUsedPlatform))?.InnerText ?? string.Empty;
            var targetFramework = xml.SelectSingleNode(CreateXPathSearch(TargetFramework))?.InnerText;
            // RequiresElevation comes from a case-sensitive Contains of "InProc" in
            // MSDeployPublishMethod; an absent element gives false.
            var msDeployPublishMethod = xml.SelectSingleNode(CreateXPathSearch(MSDeployPublishMethod))?.InnerText.Contains(InProc) ?? false;
            // Only a value that ToBool turns into true counts; an absent element gives false for
            // both flags.
            var isSelfContained = xml.SelectSingleNode(CreateXPathSearch(SelfContained))?.InnerText.ToBool() == true;
            var publishReadyToRun = xml.SelectSingleNode(CreateXPathSearch(PublishReadyToRun))?.InnerText.ToBool() == true;

            return new PublishProfileParseInfo(publishProvider, publishMethod, userName, lastUsedBuildConfiguration,
                lastUsedPlatform, targetFramework, msDeployPublishMethod, isSelfContained, publishReadyToRun);

        }

        private string CreateXPathSearch(string propertyName)
        {
            return "//*[local-name() = '" + propertyName + "']";
        }

        private PublishableProjectModel CreateModel(IProject project)
        {
            var outputs = new List<PublishableProjectOutput>();

            // One output per target framework the project targets.
            foreach (var targetFramework in project.TargetFrameworkIds)
            {
                var tfw = project.GetRequestedProjectProperty(targetFramework, TargetFramework);

                var moniker = targetFramework.PresentableString;
                var shortName = targetFramework.TryGetShortIdentifier() ?? targetFramework.PresentableString;
                // A hyphen in the framework's presentable string or in its TargetFramework
                // property switches both moniker and short name to the raw property value, e.g.
                // "net8.0-windows" is used as is for both.
                if (targetFramework.PresentableString.Contains("-") || (tfw != null && tfw.Contains("-")))
                {
                    moniker = tfw;
                    shortName = tfw;
                }
                // Output paths are sent with forward slashes regardless of the host platform.
                outputs.Add(new PublishableProjectOutput(moniker, shortName,
                    project.GetOutputFilePath(targetFramework).NormalizeSeparators(FileSystemPathEx.SeparatorStyle
                        .Unix)));
            }

            // Without a project mark both target flags below are false and HasTarget always
            // answers false.
            var projectMark = project.GetProjectMark();
            var model = new PublishableProjectModel(
                project.Name,
                myProjectModelViewHost.GetIdByItem(project),
                project.ProjectFileLocation.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix),
                IsDotNetCore(project),
                IsWebProject(project),
                IsAzureFunctionsProject(project),
                CollectPublishProfiles(project) ?? [],
                outputs,
                IsBlazorProject(project),
                projectMark != null && myProjectTargetContainer.HasTarget(projectMark, "Publish"),
                projectMark != null && myProjectTargetContainer.HasTarget(projectMark, "WebPublish"));

            // HasTarget is a function evaluated per requested target name, checked against
            // possible imports rather than the loaded target container.
            model.HasTarget.Set(targetName => projectMark is not null && MsBuildImportsAnalyzer.HasPossibleImport(
                projectMark, targetName));

            return model;
        }


        private void AddPublishableProject([NotNull] IProject project)
        {
            // Projects without a project file get no entry.
            if (project.ProjectFile is null)
                return;

            var model = CreateModel(project);
            myLogger.Verbose($"Adding a publishable project [{project.Guid}]: {model})");

            // Indexer assignment overwrites any entry with the same Guid, so adding a project
            // twice leaves one entry.
            myPublishableProjectsModel.PublishableProjects[project.Guid] = model;
        }


        private void ReplacePublishableProject([NotNull] IProject project)
        {
            // A project that has lost its project file is dropped from the map instead of rebuilt.
            if (project.ProjectFile is null)
            {
                RemovePublishableProject(project);
                return;
            }

            var model = CreateModel(project);

            myPublishableProjectsModel.PublishableProjects[project.Guid] = model;
        }

        private void RemovePublishableProject([NotNull] IProject project)
        {
            myLogger.Verbose($"Removing a publishable project [{project.Guid}]: {project.Name})");
            myPublishableProjectsModel.PublishableProjects.Remove(project.Guid);
        }

        // indirectly decides the necessity of a model rebuild for times when IProject instance is the same before and after the change
        // its goal is to reduce the count of rd-fw protocol updates
        // it is better to extend this function instead of changing ProcessProjectChange()
        internal static bool ProcessProjectChangeDoesNeedRebuildAfter(ProjectModelChange change)
        {
            var changeName = change.ProjectModelElement.Name;
            // Matching is by name only, so a Properties or PublishProfiles folder at any level
            // qualifies. Structural changes to the folder need a rebuild; a subtree change
            // recurses, e.g. adding Foo.pubxml under PublishProfiles reaches the file node with
            // IsAdded and returns true.
            if (changeName == PropertiesFolderName || changeName == PublishProfilesFolderName)
            {
                if (change.IsSubtreeChanged)
                {
                    foreach (var subtreeChange in change.GetChildren())
                    {
                       if (ProcessProjectChangeDoesNeedRebuildAfter(subtreeChange))
                           return true;
                    }
                }
                else if (change.IsAdded || change.IsRemoved || change.IsMovedIn || change.IsMovedOut)
                {
                    return true;
                }
            }
            else if (changeName.EndsWith(PubXmlExtension))
            {
                // For profile files, content changes count only when external; edits made inside
                // the IDE arrive through ProcessPubXmlChanges. Other files under these folders
                // never need a rebuild.
                if (change.IsAdded || change.IsRemoved || change.IsMovedIn || change.IsMovedOut || change.IsExternallyChanged)
                {
                    return true;
                }
            }

            return false;
        }
        private void ProcessProjectChange(ProjectModelChange change)
        {
            // Solution folders are excluded and handled like other non-project nodes by the
            // recursion below.
            if (change.ProjectModelElement is IProject project && !project.IsSolutionFolder())
            {
                // Property or framework changes rebuild the entry before the structural checks
                // run.
                if (change.IsPropertiesChanged || change.IsTargetFrameworkChanged)
                    ReplacePublishableProject(project);

                if (change.IsAdded)
                {
                    AddPublishableProject(project);
                }
                else if (change.IsRemoved)
                {
                    RemovePublishableProject(project);
                }
                else if (change.IsSubtreeChanged)
                {
                    // Only subtree changes touching publish profile folders or files rebuild the
                    // entry, limiting protocol updates.
                    foreach (var subtreeChange in change.GetChildren())
                    {
                        if (ProcessProjectChangeDoesNeedRebuildAfter(subtreeChange))
                        {
                            ReplacePublishableProject(project);
                            // One rebuild already reflects every remaining child change, so the
                            // loop stops at the first hit.
                            return; // model is already rebuilt
                        }
                    }
                }

            }
            else if (change.IsSubtreeChanged)
            {
                // Non-project nodes such as the solution are descended so nested project changes
                // are reached.
                foreach (var subtreeChange in change.GetChildren())
                    ProcessProjectChange(subtreeChange);
            }
        }

        private void ProcessPubXmlChanges(
            IEnumerable<ProjectFileDocumentChange> documentChanges)
        {
            // The set collapses several edited profiles of one project into a single rebuild.
            var changedProjects = new HashSet<IProject>();
            foreach (var documentChange in
                     documentChanges.Where(documentChange => IsPubXmlFile(documentChange.ProjectFile)))
            {
                changedProjects.Add(documentChange.ProjectFile.GetProject());
            }

            foreach (var project in changedProjects)
                ReplacePublishableProject(project);
        }

        /// <summary>
        /// RequiresElevation holds the InProc check on MSDeployPublishMethod, and Tfw holds the
        /// profile's TargetFramework.
        /// </summary>
        private record PublishProfileParseInfo([NotNull] string PublishProvider, [NotNull] string PublishMethod,
            [CanBeNull] string UserName,
            [NotNull] string LastUsedBuildConfiguration,
            [NotNull] string LastUsedPlatform,
            [CanBeNull] string Tfw,
            bool RequiresElevation,
            bool IsSelfContained,
            bool PublishReadyToRun);
    }
}
