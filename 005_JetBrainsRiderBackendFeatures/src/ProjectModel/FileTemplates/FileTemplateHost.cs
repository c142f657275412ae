/*
 * Serves file templates to the client over the protocol model. Once the solution has loaded, every
 * template from the templates manager is published into the model's ItemTemplates under sequential
 * integer ids, and two calls are answered. The template-list call turns a location into a folder,
 * computes the scope points there and returns the ids of the templates available at that place.
 * The create call resolves the same kind of location, creating project folders as needed, and
 * builds the chosen template asynchronously. The id-to-template dictionary is shared by the refill
 * and both handlers, and it is rebuilt whenever the stored templates change, with bursts of
 * changes merged by a 100 ms delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers.impl;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.ProjectModel.Model2.Transaction;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.CustomTools;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.Ordering;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Context;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.FileTemplates;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.UI.Icons;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Core;
using JetBrains.Rd.Tasks;

namespace JetBrains.Rider.Backend.Features.ProjectModel.FileTemplates
{
    [SolutionComponent]
    public class FileTemplateHost
    {
        private readonly Lifetime myLifetime;
        private readonly ISolution mySolution;
        private readonly ILogger myLogger;
        private readonly FileTemplatesManager myFileTemplatesManager;
        private readonly IconHost myIconHost;
        private readonly ProjectModelViewHost myProjectModelViewHost;
        private readonly SingleFileCustomToolManager mySingleFileCustomToolManager;
        private readonly StoredTemplatesProvider myStoredTemplatesProvider;
        private readonly EnsureWritableHandler myEnsureWritableHandler;
        private readonly OrderingContextFactory myOrderingContextFactory;
        private readonly TemplatesLocalizationManager myLocalizationManager;
        /// <summary>
        /// Maps the integer ids sent to the client back to their templates; it is null until Init
        /// runs, then cleared and refilled on each template change.
        /// </summary>
        private Dictionary<int, Template> myFileTemplates;

        public FileTemplateHost(Lifetime lifetime, ISolution solution, ILogger logger,
            FileTemplatesManager fileTemplatesManager, IconHost iconHost, ProjectModelViewHost projectModelViewHost,
            SingleFileCustomToolManager singleFileCustomToolManager, StoredTemplatesProvider storedTemplatesProvider,
            EnsureWritableHandler ensureWritableHandler, OrderingContextFactory orderingContextFactory,
            ISolutionLoadTasksScheduler scheduler, TemplatesLocalizationManager localizationManager)
        {
            myLifetime = lifetime;
            mySolution = solution;
            myLogger = logger;
            myFileTemplatesManager = fileTemplatesManager;
            myIconHost = iconHost;
            myProjectModelViewHost = projectModelViewHost;
            mySingleFileCustomToolManager = singleFileCustomToolManager;
            myStoredTemplatesProvider = storedTemplatesProvider;
            myEnsureWritableHandler = ensureWritableHandler;
            myOrderingContextFactory = orderingContextFactory;
            myLocalizationManager = localizationManager;

            // Setup is deferred to a Done-kind solution load task, so the handlers and the
            // template list exist only after that task runs, not when the component is
            // constructed.
            scheduler.EnqueueTask(new SolutionLoadTask(GetType(), SolutionLoadTaskKinds.Done, Init));
        }

        private void Init()
        {
            var model = mySolution.GetProtocolSolution().GetFileTemplateModel();
            model.GetTemplates.Set(GetTemplatesHandler);
            model.CreateFromTemplate.Set(CreateFromTemplateHandler);

            myFileTemplates = new Dictionary<int, Template>();

            // Rebuilds both the local id map and the model's ItemTemplates from scratch, and ids
            // restart at zero on every refill, so an id means something only until the next
            // refill.
            void FillFileTemplates()
            {
                myFileTemplates.Clear();
                model.ItemTemplates.Clear();

                var counter = 0;
                foreach (var fileTemplate in myFileTemplatesManager.GetAllFileTemplatess())
                {
                    // The localized description is used as both the name and the description of
                    // the RdFileTemplate, with mnemonic marks removed; a missing one falls back to
                    // the shared no-name text.
                    var description = myLocalizationManager.GetLocalizedString(fileTemplate.DescriptionRaw)
                        .RemoveMnemonicMark();

                    if (description.IsNullOrEmpty())
                        description = Strings.NoName_Text;

                    var name = FileTemplateProperties.FileName.Get(fileTemplate).Trim();
                    var extension = FileTemplateProperties.Extension.Get(fileTemplate).Trim();

                    // A category string that does not parse as an enum member, such as "Foo" or an
                    // empty string, falls back to CODE.
                    if (!Enum.TryParse(FileTemplateProperties.Category.Get(fileTemplate).Trim(),
                        out RdFileTemplateCategory category))
                        category = RdFileTemplateCategory.CODE;

                    // A blank image gives a null icon, which is still passed to the icon host.
                    IconId icon = !StringUtil.IsNullOrWhitespace(fileTemplate.Image)
                        ? TemplateImage.GetImage(fileTemplate.Image)
                        : null;
                    var iconModel = myIconHost.Transform(icon);

                    // Post-increment: the first template gets id 0, the second gets 1, and so on.
                    var id = counter++;

                    var sectionOption = new List<RdFileTemplateSectionOption>();
                    foreach (var templateSection in fileTemplate.Sections)
                    {
                        // Only sections the user can toggle and that carry a hint are offered to
                        // the client; the flag passed is true unless the presence is OFFERED.
                        if (templateSection.Presence != Presence.NONE && !templateSection.PresenceHint.IsNullOrEmpty())
                            sectionOption.Add(
                                new RdFileTemplateSectionOption(templateSection.UID,
                                    templateSection.Presence != Presence.OFFERED,
                                    myLocalizationManager.GetLocalizedString(templateSection.PresenceHint)));
                    }

                    var template = new RdFileTemplate(id, description, description, category,
                        myLocalizationManager.GetLocalizedString(fileTemplate.UITag), name, extension,
                        iconModel, sectionOption.ToArray());

                    myFileTemplates.Add(id, fileTemplate);
                    model.ItemTemplates.Add(id, template);
                }
            }

            FillFileTemplates();
            // Change signals from the stored templates provider are grouped, so a burst of changes
            // within 100 ms causes a single refill, run in the Guarded mode.
            var groupingChanged =
                mySolution.Locks.GroupingEvents.CreateEvent(myLifetime, "RefillFileTemplates", TimeSpan.FromMilliseconds(100),
                    Rgc.Guarded, FillFileTemplates);
            myStoredTemplatesProvider.ChangedSignal.Advise(myLifetime, () => groupingChanged.FireIncoming());
        }

        /// <summary>
        /// Resolves the target folder and checks for a name collision under a read lock, then
        /// starts the creation asynchronously and returns the pending RdTask, which the
        /// continuation completes when that work ends or faults.
        /// </summary>
        private RdTask<Unit> CreateFromTemplateHandler(Lifetime handlerLifetime, RdCreateFromTemplateCommand command)
        {
            var result = new RdTask<Unit>();

            myLogger.Trace("Start create file '{0}' from template {1}", command.ItemName, command.Template.Name);

            using (ReadLockCookie.Create())
            {
                // An id that is not in the map, for example one handed out before the last refill,
                // throws KeyNotFoundException here.
                var template = myFileTemplates[command.Template.Id];

                // Passing the item name lets a name such as "Sub/File.cs" target the Sub folder,
                // and createFolders set to true asks the project for any folders that are missing.
                var projectFolderWithLocation =
                    CreateProjectFolderWithLocation(command.Location, command.ItemName, true);
                // A location that yields no parent path completes the task successfully without
                // creating anything.
                if (projectFolderWithLocation == null)
                {
                    result.Set(Unit.Instance);
                    return result;
                }

                // Only the last path segment is kept as the file name, because the folder part has
                // already been resolved above.
                var itemName = command.ItemName.ParseVirtualPathSafe(InteractionContext.SolutionContext).Name;
                var fileToCreate = projectFolderWithLocation.Location.Combine(itemName);
                if (fileToCreate.ExistsFile)
                    throw new ProjectModelEditorException(
                        "Can't create a new file, file with the same name already exists in the file system");

                // UsingAsync supplies a lifetime that ends with the async body, so the
                // skip-ensure-writable registration for the new file lasts only for this creation.
                Lifetime.UsingAsync(async lifetime =>
                {
                    myEnsureWritableHandler.SkipEnsureWritable(lifetime, fileToCreate);

                    var context = myOrderingContextFactory.Create(projectFolderWithLocation.Folder?.GetProject(),
                        command.RelativeTo);

                    // This set holds the UIDs the client sent as enabled; every toggleable section
                    // missing from it goes into disabledSections. A null list leaves
                    // disabledSections empty, so no section is turned off.
                    var disabledSectionUIDs = command.EnabledSections?.ToHashSet();
                    var disabledSections = new JetHashSet<Guid>();
                    if (disabledSectionUIDs != null)
                    {
                        foreach (var section in template.Sections)
                        {
                            // Sections with presence NONE are never put into the disabled set.
                            if (section.Presence == Presence.NONE || disabledSectionUIDs.Contains(section.UID))
                                continue;
                            disabledSections.Add(section.UID);
                        }
                    }

                    var file = await myFileTemplatesManager.CreateFileFromTemplateAsync(itemName,
                        projectFolderWithLocation,
                        template, null, null, context, null, disabledSections);
                    // A null or invalid file faults the returned task through the continuation
                    // below.
                    if (file == null || !file.IsValid())
                        throw new ProjectModelEditorException("Can't add a file to a project");

                    mySolution.Locks.ReentrancyGuard.Execute("SingleFileCustomToolManager.ExecuteSync", () =>
                        mySingleFileCustomToolManager.ExecuteSync(file, false)
                    );
                }).ContinueWith(t =>
                {
                    // GetBaseException unwraps the AggregateException, so the client sees the
                    // inner exception, such as the ProjectModelEditorException above.
                    if (t.IsFaulted) result.Set(t.Exception.GetBaseException());
                    else result.Set(Unit.Instance);
                });
            }

            // This is logged once the creation has been started; the file may still be in
            // progress.
            myLogger.Trace("Finish create file '{0}' from template {1}", command.ItemName, command.Template.Name);

            return result;
        }

        /// <summary>
        /// Returns the ids of the templates whose scope matches the location; a location that
        /// cannot be resolved yields an empty list.
        /// </summary>
        private RdGetTemplatesResult GetTemplatesHandler(RdGetTemplatesCommand command)
        {
            var result = new RdGetTemplatesResult(new List<int>());
            using (ReadLockCookie.Create())
            {
                var projectFolderWithLocation = CreateProjectFolderWithLocation(command.Location, null, false);
                if (projectFolderWithLocation == null)
                    return result;

                var context = new TemplateAcceptanceContext(projectFolderWithLocation);
                var scopePoints = TemplateScopeManager.Instance.EnumerateRealScopePoints(context).ToList();
                foreach (var pair in myFileTemplates)
                {
                    if (TemplateScopeManager.TemplateIsAvailable(pair.Value, scopePoints))
                        result.TemplateIds.Add(pair.Key);
                }
            }

            return result;
        }

        /// <summary>
        /// Turns a client location into a folder plus a path. A node location maps to the project
        /// folder for that tree item, while a path location has only a parsed path and no project
        /// folder. With an item name, the item's parent directory is the target: a parent of /P and
        /// a name of A/B.cs give /P/A. When no project folder is found or created, the result
        /// carries only the path and the solution.
        /// </summary>
        [CanBeNull]
        private ProjectFolderWithLocation CreateProjectFolderWithLocation(
            [NotNull] RdTemplateLocation location, [CanBeNull] string itemName, bool createFolders)
        {
            IProjectFolder folder = null;
            VirtualFileSystemPath parentPath = null;
            switch (location)
            {
                case RdTemplateNodeLocation nodeLocation:
                    folder = myProjectModelViewHost.TryGetProjectFolderAsParent(nodeLocation.ItemId);
                    parentPath = folder?.Location;
                    break;
                case RdTemplatePathLocation pathLocation:
                    folder = null;
                    parentPath = VirtualFileSystemPath.Parse(pathLocation.FolderLocation, InteractionContext.SolutionContext);
                    break;
                default:
                    throw new ArgumentException("Unknown location: " + location);
            }

            if (parentPath == null)
                return null;

            var folderLocation = itemName == null ? parentPath : parentPath.Combine(itemName).Parent;
            var folderForFileToCreate = createFolders
                ? folder?.GetOrCreateProjectFolder(folderLocation)
                : folder?.FindProjectItemsByLocation(folderLocation).OfType<IProjectFolder>().SingleItem();

            return folderForFileToCreate != null
                ? new ProjectFolderWithLocation(folderForFileToCreate)
                : new ProjectFolderWithLocation(null, folderLocation, mySolution);
        }
    }
}
