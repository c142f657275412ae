/*
 * Serves the client's file template model for one solution. Once solution loading finishes, it
 * registers two handlers: one lists the templates usable at a location, and one creates a file
 * from a template. It also publishes every stored file template under an integer id. Both handlers
 * share myFileTemplates, which maps those ids back to templates and is refilled whenever the
 * stored templates change. Listing resolves the location without creating folders and filters by
 * scope points. Creation resolves it with folder creation, writes the file through
 * FileTemplatesManager, then runs the single-file custom tool on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers.impl;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.DocumentManagers.Transactions.ProjectHostActions.Ordering;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Transaction;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel;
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
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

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
    private readonly RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost myProjectModelViewHost;
    private readonly RdBackend.Common.Features.ProjectModel.CustomTools.SingleFileCustomToolManager mySingleFileCustomToolManager;
    private readonly StoredTemplatesProvider myStoredTemplatesProvider;
    private readonly EnsureWritableHandler myEnsureWritableHandler;
    private readonly RdBackend.Common.Features.ProjectModel.View.Ordering.OrderingContextFactory myOrderingContextFactory;
    private readonly TemplatesLocalizationManager myLocalizationManager;
    /// <summary>
    /// Assigned in Init. Its keys are the ids sent to the client in ItemTemplates, so an id coming
    /// back in a command maps to the Template it was published for.
    /// </summary>
    private Dictionary<int, Template> myFileTemplates;

    public FileTemplateHost(Lifetime lifetime, ISolution solution, ILogger logger,
      FileTemplatesManager fileTemplatesManager, IconHost iconHost,
      RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost projectModelViewHost,
      RdBackend.Common.Features.ProjectModel.CustomTools.SingleFileCustomToolManager singleFileCustomToolManager,
      StoredTemplatesProvider storedTemplatesProvider, EnsureWritableHandler ensureWritableHandler,
      RdBackend.Common.Features.ProjectModel.View.Ordering.OrderingContextFactory orderingContextFactory,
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
      // Init is deferred to a load task of kind Done, so the protocol handlers and template list
      // exist only from that stage of solution loading on.
      scheduler.EnqueueTask(new SolutionLoadTask("EnqueueInit", SolutionLoadTaskKinds.Done, Init));
    }

    private void Init()
    {
      var fileTemplateModel = mySolution.GetProtocolSolution().GetFileTemplateModel();

      fileTemplateModel.GetTemplates.Set(GetTemplatesHandler);
      fileTemplateModel.CreateFromTemplate.Set(CreateFromTemplateHandler);

      myFileTemplates = new Dictionary<int, Template>();

      Action fillFileTemplates = () =>
      {
        // Both maps are cleared, and ids restart at 0 on every refill, so an id can name a
        // different template after a change. The two maps stay in step because each template goes
        // into both under the same index.
        myFileTemplates.Clear();
        fileTemplateModel.ItemTemplates.Clear();
        var key = 0;
        var templates = myFileTemplatesManager.GetAllFileTemplatess();
        foreach (var fileTemplate in templates)
        {
          var templateName = myLocalizationManager.GetLocalizedString(fileTemplate.DescriptionRaw)
            .RemoveMnemonicMark();
          // A template whose localized description is null or empty is shown under the NoName
          // text.
          if (templateName.IsNullOrEmpty()) templateName = Strings.NoName_Text;
          var defaultFilename = FileTemplateProperties.FileName.Get(fileTemplate).Trim();
          var defaultExtension = FileTemplateProperties.Extension.Get(fileTemplate).Trim();
          RdFileTemplateCategory category;
          // A category string that Enum.TryParse can't read, a blank one for example, falls back
          // to item.
          if (!Enum.TryParse(FileTemplateProperties.Category.Get(fileTemplate).Trim(), out category))
            category = RdFileTemplateCategory.item;

          // A blank Image leaves icon null, and that null is what gets passed to Transform.
          var icon = fileTemplate.Image.IsNullOrWhitespace()
            ? null
            : TemplateImage.GetImage(fileTemplate.Image);

          var iconModel = myIconHost.Transform(icon);
          var templateIndex = key++;
          var rdTemplate = new RdFileTemplate(templateIndex,
            templateName,
            templateName,
            category,
            myLocalizationManager.GetLocalizedString(fileTemplate.UITag),
            defaultFilename,
            defaultExtension,
            iconModel);
          myFileTemplates.Add(templateIndex, fileTemplate);
          fileTemplateModel.ItemTemplates.Add(templateIndex, rdTemplate);
        }
      };

      fillFileTemplates();

      // Change signals go through a grouping event with a 100 ms interval, so a burst of changes
      // doesn't rebuild the list once per signal.
      var groupingChanged = mySolution.Locks.GroupingEvents.CreateEvent(myLifetime,
        "RefillFileTemplates", TimeSpan.FromMilliseconds(100),
        Rgc.Invalid, () => fillFileTemplates());
      myStoredTemplatesProvider.ChangedSignal.Advise(myLifetime,
        () => { groupingChanged.FireIncoming(); });
    }


    /// <summary>
    /// The response task is completed with Unit even when the location can't be resolved, and with
    /// the exception when creation throws inside the async body. For an unresolved location the
    /// client therefore can't tell success from failure by the result alone.
    /// </summary>
    private RdTask<Unit> CreateFromTemplateHandler(Lifetime handlerLifetime, RdCreateFromTemplateCommand command)
    {

      var responseTask = new RdTask<Unit>();
      myLogger.Trace("Start create file '{0}' from template {1}", command.ItemName, command.Template.Name);
      using (ReadLockCookie.Create())
      {
        // An id missing from myFileTemplates makes this indexer throw synchronously, so the
        // exception doesn't reach the caller through responseTask.
        var template = myFileTemplates[command.Template.Id];
        var location = CreateProjectFolderWithLocation(command.Location, command.ItemName);
        if (location == null)
        {
          responseTask.Set(Unit.Instance);
          return responseTask;
        }
        // Only the final name is kept. The directory part of ItemName was already used by
        // CreateProjectFolderWithLocation, so ItemName "Sub/Foo.cs" gives the folder Sub and the
        // file name Foo.cs.
        var itemName = command.ItemName.ParseVirtualPathSafe(InteractionContext.SolutionContext).Name;
        
        var fileToCreate = location.Location.Combine(itemName);
        // This check runs synchronously, before any async work starts, so an existing file
        // surfaces as a thrown exception rather than a faulted task.
        if (fileToCreate.ExistsFile)
        {
          throw new ProjectModelEditorException("Can't create a new file, file with the same name already exists in the file system");
        }
        // The async body gets a lifetime that ends when the body finishes. The writability
        // exemption for fileToCreate lasts only while the file is being created.
        Lifetime.UsingAsync(async lifetime =>
        {
          myEnsureWritableHandler.SkipEnsureWritable(lifetime, fileToCreate);
          
          // Folder is null for path-based locations, so the ordering context may get a null
          // project.
          var fileCreationContext = myOrderingContextFactory.Create(location.Folder?.GetProject(), command.RelativeTo);

          
          IProjectFile file = await myFileTemplatesManager.CreateFileFromTemplateAsync(
            itemName,
            location, template, default(TargetFrameworkId),
            default(FileCreationParameters),
            fileCreationContext);

          // Exceptions thrown inside the body, including this one, reach the client through the
          // ContinueWith below as a faulted responseTask.
          if (file == null || !file.IsValid())
          {
            throw new ProjectModelEditorException("Can't add a file to a project");
          }
          mySolution.Locks.ReentrancyGuard.Execute("SingleFileCustomToolManager.ExecuteSync", () =>
          {
            mySingleFileCustomToolManager.ExecuteSync(file, false);
          });
        }).ContinueWith(t =>
        {
          // GetBaseException unwraps the AggregateException, so the client receives the original
          // exception.
          if (t.IsFaulted) responseTask.Set(t.Exception.GetBaseException());
          else responseTask.Set(Unit.Instance);
        });
      }

      // This is logged as soon as the async work is started, which can be before the file actually
      // exists.
      myLogger.Trace("Finish create file '{0}' from template {1}", command.ItemName, command.Template.Name);
      return responseTask;
    }

    /// <summary>
    /// Returns the ids of templates whose scope matches the location, or an empty list when the
    /// location can't be resolved. Passing createFolders false means that listing never creates
    /// project folders.
    /// </summary>
    private RdGetTemplatesResult GetTemplatesHandler(RdGetTemplatesCommand command)
    {
      RdGetTemplatesResult result = new RdGetTemplatesResult(new List<int>());
      using (ReadLockCookie.Create())
      {
        var location = CreateProjectFolderWithLocation(command.Location, null, false);
        if (location == null) return result;

        var context = new TemplateAcceptanceContext(location);
        // Scope points are computed once and then checked against every template.
        var points = TemplateScopeManager.Instance.EnumerateRealScopePoints(context).ToList();
        foreach (var template in myFileTemplates)
        {
          if (TemplateScopeManager.TemplateIsAvailable(template.Value, points))
          {
            result.TemplateIds.Add(template.Key);
          }
        }
        
      }

      return result;
    }


    /// <summary>
    /// Resolves a client location to a folder. A node location uses its project folder and that
    /// folder's path. A path location has no folder and uses the parsed path. A null itemName
    /// targets the root itself, while "a/b.cs" targets root/a. With createFolders set, that project
    /// folder is fetched or created; otherwise an existing one is looked up. When no project folder
    /// results, the location is returned by path alone with the solution. The method returns null
    /// when a node location yields no folder.
    /// </summary>
    [CanBeNull]
    private ProjectFolderWithLocation CreateProjectFolderWithLocation([NotNull] RdTemplateLocation location,
      [CanBeNull] String itemName, bool createFolders = true)
    {
      IProjectFolder folder;
      VirtualFileSystemPath root;

      switch (location)
      {
        case RdTemplateNodeLocation nodeLocation:

          folder = myProjectModelViewHost.TryGetProjectFolderAsParent(nodeLocation.ItemId);
          root = folder?.Location;
          break;

        case RdTemplatePathLocation pathLocation:

          folder = null;
          root = VirtualFileSystemPath.Parse(pathLocation.FolderLocation,
            InteractionContext.SolutionContext);
          break;

        default:
          // Any location type other than node or path is rejected.
          throw new ArgumentException("Unknown location: " + location);
      }

      if (root == null)
        return null;

      var targetLocation = itemName == null
        ? root
        : root.Combine(itemName).Parent;

      var targetFolder = createFolders
        ? (folder == null
          ? null
          : folder.GetOrCreateProjectFolder(targetLocation))
        : (folder == null ? null : folder.FindProjectItemsByLocation(targetLocation).OfType<IProjectFolder>()
          .SingleItem());

      if (targetFolder != null)
      {
        return new ProjectFolderWithLocation(targetFolder);
      }

      return new ProjectFolderWithLocation(null, targetLocation, mySolution);
    }
  }
}
