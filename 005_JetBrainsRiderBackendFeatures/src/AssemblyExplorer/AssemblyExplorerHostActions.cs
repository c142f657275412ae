/*
 * Connects the frontend's assembly explorer protocol calls to backend operations: adding
 * assemblies from files or project model items, removing nodes, navigating, loading and saving
 * assembly lists, and clearing the tree. The constructor binds one private handler to each call on
 * host.ProtocolTree. Each synchronous handler runs its work inside myHost.InvokeOperation and
 * returns Unit. Navigation by node id first waits until all documents are committed, then answers
 * through an RdTask that is set whether navigation succeeds, throws or is not run. Each library
 * session the frontend opens sets up the GAC dialog, and the paths picked in it go to the explorer
 * manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Handlers;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.IDE;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Base;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.References;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Actions;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Navigation;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Navigation.ContextSearches;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.AssemblyExplorer;
using JetBrains.Rider.Model.AssemblyExplorer.Library;
using JetBrains.Rider.Model.ProjectModel;
using JetBrains.Rider.Model.ProjectModel.Exposed;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Rd.Tasks;
using JetBrains.TextControl;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.AssemblyExplorer
{
  [SolutionComponent]
  public class AssemblyExplorerHostActions
  {
    private readonly ISolution mySolution;
    private readonly AssemblyExplorerHost myHost;
    private readonly IAssemblyExplorerManager myAssemblyExplorerManager;
    private readonly IMainWindowPopupWindowContext myPopupWindowContext;
    private readonly RequirementsManager myRequirementsManager;

    public AssemblyExplorerHostActions(Lifetime lifetime, ISolution solution, AssemblyExplorerHost host,
      IAssemblyExplorerManager assemblyExplorerManager,
      IMainWindowPopupWindowContext popupWindowContext,
      AddFromGacDialog addFromGacDialog,
      RequirementsManager requirementsManager)
    {
      mySolution = solution;
      myHost = host;
      myAssemblyExplorerManager = assemblyExplorerManager;
      myPopupWindowContext = popupWindowContext;
      myRequirementsManager = requirementsManager;
      
      // Each protocol call from the frontend is routed to the matching private handler below.
      host.ProtocolTree.AddFromFiles.Set(AddFromFilesHandler);
      host.ProtocolTree.AddFromProjectModel.Set(AddFromProjectModelHandler);
      host.ProtocolTree.Remove.Set(RemoveHandler);
      host.ProtocolTree.Navigate.Set(NavigateHandler);
      host.ProtocolTree.NavigateToFile.Set(NavigateToFileHandler);
      host.ProtocolTree.OpenList.Set(OpenListHandler);
      host.ProtocolTree.SaveList.Set(SaveListHandler);
      host.ProtocolTree.Clear.Set(ClearHandler);

      // Runs for every library session added to the protocol map while lifetime is alive, and ties
      // the dialog to that session.
      host.ProtocolTree.AddLibrarySessions.View(lifetime, (argLifetime, id, session) =>
      {
        addFromGacDialog.Init(session, paths =>
        {
          // equals to options Add from GAC dialog
          myAssemblyExplorerManager.AddItemsByPath(paths);
        });
      });
    }

    private Unit AddFromFilesHandler(List<string> paths)
    {
      return myHost.InvokeOperation(() =>
      {
        // Each string is converted with TryParse, and the whole sequence goes to the manager
        // without filtering.
        myAssemblyExplorerManager.AddItemsByPath(paths.Select(x => FileSystemPath.TryParse(x)));
        return Unit.Instance;
      });
    }
    
    // equals to options Add from project model
    private Unit AddFromProjectModelHandler(int projectModelId)
    {
      return myHost.InvokeOperation(() =>
      {
        // One id can map to several project model items. A direct assembly reference is kept as it
        // is, and a reference holder contributes all of its assembly references, so a project node
        // adds every assembly it references.
        var items = mySolution.GetComponent<ProjectModelViewHost>().GetItemsById(projectModelId);

        var references = new List<IProjectToAssemblyReference>();
        foreach (var item in items)
        {
          if (item is IProjectToAssemblyReference assemblyReference)
            references.Add(assemblyReference);
          
          if (item is IProjectToModuleReferenceHolder referenceHolder)
            references.AddRange(referenceHolder.GetReferences().OfType<IProjectToAssemblyReference>());
        }
        // HintLocation may be null. Only absolute paths to files that exist on disk are kept, so
        // an unresolved reference adds nothing.
        var paths = references.Select(x => x.ReferenceTarget.HintLocation?.ToNativeFileSystemPath())
          .Where(x => x != null && x.IsAbsolute && x.ExistsFile).ToList();
        
        // The manager is not called at all when no usable path remains.
        if (paths.Any())
          myAssemblyExplorerManager.AddItemsByPath(paths);

        return Unit.Instance;
      });
    }

    private Unit RemoveHandler(int id)
    {
      return myHost.InvokeOperation(() =>
      {
        // Single throws unless the id maps to exactly one item. A node that is not persistent, or
        // whose parent cannot remove children, is left untouched and the tree is not refreshed.
        var persistentNode = (myHost.GetItemsById(id).Single().DataValue as IPersistentNode);
        if (persistentNode != null)
        {
          if (persistentNode.Parent is IExtendablePersistentNode parent)
          {
            parent.RemoveChild(persistentNode);
            // A full update is requested only after a child was actually removed.
            myHost.Descriptor.RequestFullUpdate();
          }
        }

        return Unit.Instance;
      });
    }
    
    private Unit OpenListHandler(string path)
    {
      return myHost.InvokeOperation(() =>
      {
        // Loading and saving reuse the assembly list action handlers, with the path the frontend
        // supplied.
        OpenAssemblyListActionHandler.Execute(mySolution, myAssemblyExplorerManager, FileSystemPath.TryParse(path));
        return Unit.Instance;
      });
    }
    
    private Unit SaveListHandler(string path)
    {
      return myHost.InvokeOperation(() =>
      {
        SaveAssemblyListActionHandler.Execute(mySolution, myAssemblyExplorerManager, FileSystemPath.TryParse(path));
        return Unit.Instance;
      });
    }
    
    private Unit ClearHandler(Unit _)
    {
      return myHost.InvokeOperation(() =>
      {
        myAssemblyExplorerManager.ClearModel();
        return Unit.Instance;
      });
    }

    /// <summary>
    /// Returns an unset task at once. The task is set later, either after navigation inside the
    /// first callback or by the second callback passed to ExecuteActionAsync, so the frontend is
    /// answered in both cases.
    /// </summary>
    private RdTask<Unit> NavigateHandler(Lifetime lifetime, RdNavigateRequest request)
    {
      var rdTask = new RdTask<Unit>();
      
      myRequirementsManager.ExecuteActionAsync(CommitAllDocumentsRequirement.GetInstance(mySolution), () =>
      {
        myHost.InvokeOperation(() =>
        {
          // The finally block sets the task even if Single or Navigate throws, so a failed
          // navigation still answers the request.
          try
          {
            var node = myHost.GetItemsById(request.Id).Single();
            myHost.Descriptor.Navigate(node, myPopupWindowContext.Source, request.RequestFocus, TabOptions.Unknown);
          }
          finally
          {
            rdTask.Set(Unit.Instance);
          }
        });
      }, () =>
      {
        rdTask.Set(Unit.Instance);
      });

      return rdTask;
    }

    /// <summary>
    /// Finds the compiled element declaration for the editor showing the given file and selects the
    /// matching explorer node.
    /// </summary>
    private Unit NavigateToFileHandler(RdNavigateToFileRequest request)
    {
      return myHost.InvokeOperation(() =>
      {
        var path = VirtualFileSystemPath.TryParse(request.Path, mySolution.GetInteractionContext());
        // An empty path, a null SingleItem result or a missing text control each end the operation
        // without navigating.
        if (path.IsEmpty)
          return Unit.Instance;
        
        var projectFile = mySolution.MiscFilesProject.FindProjectItemsByLocation(path).OfType<IProjectFile>()
          .SingleItem();
        if (projectFile == null)
          return Unit.Instance;
        
        var textControl = mySolution.GetComponent<IEditorManager>().TryGetTextControl(projectFile);
        if (textControl == null)
          return Unit.Instance;
        
        var declaration = LocateCompileElementsUtil.GetCompiledElementDeclaration(
          new PsiEditorView(mySolution, textControl, false));
        AssemblyExplorerNavigationUtil.LocateAndNavigateToNode(declaration, mySolution, request.RequestFocus);
        return Unit.Instance;
      });
    }
  }
}
