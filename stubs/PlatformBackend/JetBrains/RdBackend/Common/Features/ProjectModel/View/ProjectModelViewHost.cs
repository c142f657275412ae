// Stand-in for the vendor platform's ProjectModelViewHost: the IDE's project view of the solution.
// It gives the solution and each of its projects an id and publishes them as items of the view
// (a project under the solution, a file or folder under its project once asked for), with the values that the view's extensions add to a project, file or folder
// and the kind of a project that its type guessers tell; a
// project that the solution host could not load is shown with the reason.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View
{
  [SolutionComponent]
  public class ProjectModelViewHost
  {
    private readonly Dictionary<IProjectModelElement, int> myIds = new Dictionary<IProjectModelElement, int>();
    private readonly Dictionary<int, IProjectModelElement> myItems = new Dictionary<int, IProjectModelElement>();
    private int myLastId;

    /// <summary>The solution that the view shows.</summary>
    public ISolution GetCurrentSolution() => mySolution;

    public ProjectModelViewHost(Lifetime lifetime, ISolution solution, IEnumerable<ProjectModelViewPresenterExtension> extensions, ILogger logger,
      SolutionHostSync solutionHostSync, IEnumerable<IProjectTypeGuesser> typeGuessers)
    {
      var view = myView = solution.GetProtocolSolution().GetProjectModelView();
      myExtensions = extensions.ToList();
      var solutionId = Add(solution);
      view.Items[solutionId] = new RdProjectModelItem(solution.Name, solution.SolutionDirectory.FullPath, 0, new List<RdProjectUserData>(), null);
      foreach (var project in solution.GetAllProjects())
      {
        var userData = new List<RdProjectUserData>();
        foreach (var extension in extensions)
        {
          var added = logger.Catch(() => extension.TryAddUserData(project.GetProjectMark(), project, out var name, out var value) ? new RdProjectUserData(name, value) : null);
          if (added != null) userData.Add(added);
        }
        var projectType = typeGuessers.OrderBy(guesser => guesser.Order).Select(guesser => logger.Catch(() => guesser.GuessProjectType(project))).FirstOrDefault(type => type != null);
        if (projectType != null) userData.Add(new RdProjectUserData("ProjectType", projectType.ToString()));
        view.Items[Add(project)] = new RdProjectModelItem(project.Name, project.ProjectFileLocation.FullPath, solutionId, userData, null);
      }
      solutionHostSync.UnloadedProjects.View(lifetime, (projectLifetime, unloaded) =>
      {
        var id = ++myLastId;
        myUnloaded[id] = unloaded.ProjectMark;
        view.Items[id] = new RdProjectModelItem(unloaded.ProjectMark.Name, unloaded.ProjectMark.Location.FullPath, solutionId, new List<RdProjectUserData>(), unloaded.Reason);
        projectLifetime.OnTermination(() =>
        {
          view.Items.Remove(id);
          myUnloaded.Remove(id);
        });
      });
      mySolution = solution;
      lifetime.OnTermination(() => view.Items.Clear());
    }

    private readonly ProjectModelView myView;
    private readonly List<ProjectModelViewPresenterExtension> myExtensions;
    private readonly Dictionary<int, IProjectMark> myUnloaded = new Dictionary<int, IProjectMark>();
    private readonly Dictionary<object, int> myAppendedIds = new Dictionary<object, int>();
    private readonly Dictionary<object, List<object>> myChildren = new Dictionary<object, List<object>>();
    private readonly Dictionary<Type, Delegate> myExpandProviders = new Dictionary<Type, Delegate>();
    private readonly Dictionary<Type, Delegate> myPresenters = new Dictionary<Type, Delegate>();
    private readonly ISolution mySolution;

    private int Add(IProjectModelElement element)
    {
      var id = ++myLastId;
      myIds[element] = id;
      myItems[id] = element;
      return id;
    }

    /// <summary>The item's id in the view, 0 for an element that the view does not show. A file or folder
    /// of a shown project is shown under it when first asked for (one id a location).</summary>
    public int GetIdByItem(IProjectModelElement item)
    {
      if (item == null) return 0;
      if (myIds.TryGetValue(item, out var id)) return id;
      if (item is not IProjectItem projectItem || item is IProject || !myIds.TryGetValue(projectItem.GetProject(), out var projectId)) return 0;
      var shown = myItems.Values.OfType<IProjectItem>().FirstOrDefault(i => i is not IProject && Equals(i.Location, projectItem.Location));
      if (shown != null) return myIds[shown];
      id = Add(item);
      var userData = new List<RdProjectUserData>();
      if (item is IProjectFile file)
        foreach (var extension in myExtensions)
          if (extension.TryAddUserData(file, out var name, out var value)) userData.Add(new RdProjectUserData(name, value));
      if (item is IProjectFolder folder)
        foreach (var extension in myExtensions)
          if (extension.TryAddUserData(folder, out var name, out var value)) userData.Add(new RdProjectUserData(name, value));
      myView.Items[id] = new RdProjectModelItem(projectItem.Location.Name, projectItem.Location.FullPath, projectId, userData, null);
      return id;
    }

    /// <summary>Shows a file or folder that the view shows anew, with the values that the view's extensions add to it now.</summary>
    public void UpdateItem(IProjectModelElement item)
    {
      if (!myIds.TryGetValue(item, out var id) || !myView.Items.TryGetValue(id, out var old)) return;
      var userData = new List<RdProjectUserData>();
      foreach (var extension in myExtensions)
        if (item is IProjectFile file && extension.TryAddUserData(file, out var name, out var value) ||
            item is IProjectFolder folder && extension.TryAddUserData(folder, out name, out value))
          userData.Add(new RdProjectUserData(name, value));
      myView.Items[id] = new RdProjectModelItem(old.Name, old.Location, old.ParentId, userData, old.UnloadReason);
    }

    /// <summary>The element of the view's item, null for an unknown id.</summary>
    public int GetIdByProjectModelElement(IProjectModelElement element) => GetIdByItem(element);

    public IProjectModelElement GetItemById(int id) => myItems.TryGetValue(id, out var item) ? item : null;

    /// <summary>The items of the view under the id (one here).</summary>
    public IEnumerable<IProjectModelElement> GetItemsById(int id) => GetItemById(id) is { } item ? new[] { item } : new IProjectModelElement[0];

    /// <summary>The item of the id as the type asked for (a project's mark for a project, an appender's item), null if it is none.</summary>
    public T GetItemById<T>(int id) where T : class
    {
      var item = GetItemById(id);
      if (item is T found) return found;
      if (myAppendedIds.FirstOrDefault(pair => pair.Value == id).Key is T appended) return appended;
      if (item is IProject project && project.GetProjectMark() is T mark) return mark;
      return myUnloaded.TryGetValue(id, out var unloaded) ? unloaded as T : null;
    }

    public T GetItemOrThrow<T>(int id) where T : class =>
      GetItemById<T>(id) ?? throw new InvalidOperationException($"No {typeof(T).Name} has the id {id}");

    /// <summary>The folder that new items under the view's item go into: a project or folder itself, a file's folder; null for an unknown id.</summary>
    public IProjectFolder TryGetProjectFolderAsParent(int id) => GetItemById(id) switch
    {
      IProjectFolder folder => folder,
      IProjectItem item => item.ParentFolder,
      _ => null
    };

    public IEnumerable<IProject> Projects => myItems.Values.OfType<IProject>();

    /// <summary>The id of the project of the mark (loaded or not), 0 for a mark that the view does not show.</summary>
    public int GetIdByItem(IProjectMark mark)
    {
      if (mark == null) return 0;
      foreach (var (id, unloaded) in myUnloaded)
        if (Equals(unloaded, mark)) return id;
      return GetIdByItem(mySolution.GetProjectByMark(mark));
    }

    /// <summary>The id of the solution's item (the view shows one solution), 0 without a mark.</summary>
    public int GetIdByItem(ISolutionMark mark) => mark == null ? 0 : GetIdByItem(mySolution);

    private int IdOf(object item) => item is IProjectModelElement element ? GetIdByItem(element) : item != null && myAppendedIds.TryGetValue(item, out var id) ? id : 0;

    /// <summary>Whether the view shows the item (an element of the project model, or one that an appender added).</summary>
    public bool HasItem(object item) => IdOf(item) != 0;

    /// <summary>Adds an item of an appender under a parent that the view shows.</summary>
    public void AddItem(object item, object parent)
    {
      var parentId = IdOf(parent);
      if (parentId == 0 || myAppendedIds.ContainsKey(item)) return;
      var id = ++myLastId;
      myAppendedIds[item] = id;
      if (!myChildren.TryGetValue(parent, out var children)) myChildren[parent] = children = new List<object>();
      children.Add(item);
      myView.Items[id] = new RdProjectModelItem(Present(item)?.Name ?? item.ToString(), "", parentId, new List<RdProjectUserData>(), null);
    }

    /// <summary>Removes an appender's item, with the items under it.</summary>
    public void RemoveItemIfExists(object item)
    {
      if (!myAppendedIds.Remove(item, out var id)) return;
      foreach (var child in GetChildrenItems(item).ToList()) RemoveItemIfExists(child);
      myChildren.Remove(item);
      foreach (var children in myChildren.Values) children.Remove(item);
      myView.Items.Remove(id);
    }

    /// <summary>Shows an appender's item anew, as it is now.</summary>
    public void UpdateItemIfExists(object item)
    {
      if (!myAppendedIds.TryGetValue(item, out var id) || !myView.Items.TryGetValue(id, out var old)) return;
      myView.Items[id] = new RdProjectModelItem(Present(item)?.Name ?? item.ToString(), old.Location, old.ParentId, old.UserData, old.UnloadReason);
    }

    /// <summary>The items that appenders added under the item.</summary>
    public IEnumerable<object> GetChildrenItems(object item) => myChildren.TryGetValue(item, out var children) ? children : Enumerable.Empty<object>();

    /// <summary>The presenter of the appenders' items of the type: the view shows such an item under the name of its descriptor.</summary>
    public void Present<T>(Func<T, RdProjectModelItemDescriptor> presenter) => myPresenters[typeof(T)] = presenter;

    private RdProjectModelItemDescriptor Present(object item) =>
      myPresenters.TryGetValue(item.GetType(), out var presenter) ? (RdProjectModelItemDescriptor)presenter.DynamicInvoke(item) : null;

    /// <summary>The provider that fills an item of the type when the IDE expands it.</summary>
    public void RegisterExpandProvider<T>(Action<T> provider) => myExpandProviders[typeof(T)] = provider;

    /// <summary>Tells that the items under an expanded item are there.</summary>
    public void ExpandCompleted(object item)
    {
    }

    /// <summary>Groups the changes of the view until the cookie is disposed (each change is published as it is made).</summary>
    public IDisposable CreateBatchCookie() => JetBrains.DataFlow.Disposable.CreateAction(() => { });
  }
}
