/*
 * Serves navigation requests that arrive over the protocol. The constructor installs handlers on
 * the navigation model: two fully-qualified-name calls forwarded to FqnNavigator, and a file
 * navigation call. Protocol elements are converted to the navigator's Element type by the
 * extension class below. File navigation builds a compilation context from the optional project
 * and target framework, starts navigation under the read lock, and completes the returned RdTask
 * once that navigation finishes.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Services;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Psi.Impl.Resolve;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Util.Caches;
using JetBrains.Util.Logging;
using JetBrains.DocumentModel;
using JetBrains.DocumentManagers;
using JetBrains.ProjectModel.DataContext;
using JetBrains.ProjectModel.Properties;
using JetBrains.RdBackend.Common.Env;
using FqnNavigator = JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation.FqnNavigator;
using Element = JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation.Element;
using Feature = JetBrains.MelbeTra.Feature;

namespace JetBrains.Rider.Backend.Features.NavigationHandling
{
  [SolutionComponent]
  public class RiderNavigationHost
  {
    private readonly ILogger myLogger;
    private readonly ISolution mySolution;
    private readonly FqnNavigator myFqnNavigator;
    private readonly FileSystemPathNavigator myFileSystemPathNavigator;
    private readonly ProjectModelViewHost myProjectModelViewHost;

    public RiderNavigationHost(ILogger logger, ISolution solution, FqnNavigator fqnNavigator,
      FileSystemPathNavigator fileSystemPathNavigator, ProjectModelViewHost projectModelViewHost)
    {
      myLogger = logger;
      mySolution = solution;
      myFqnNavigator = fqnNavigator;
      myFileSystemPathNavigator = fileSystemPathNavigator;
      myProjectModelViewHost = projectModelViewHost;

      // The handlers must be set on this object before it is published through the model's
      // FqnNavigator value.
      var backendFqnNavigator = new JetBrains.Rider.Model.FqnNavigator();
      backendFqnNavigator.IsElementDeclared.Set(IsElementDeclared);
      backendFqnNavigator.NavigateTo.Set(NavigateTo);

      var model = solution.GetProtocolSolution().GetRiderNavigationModel();
      model.FqnNavigator.Value = backendFqnNavigator;
      model.NavigateToFile.Set(NavigateToFile);
    }

    /// <summary>
    /// Converts the element and returns the navigator's int result unchanged. NavigateTo below
    /// works the same way.
    /// </summary>
    private int IsElementDeclared(Model.Element element)
    {
      return myFqnNavigator.IsElementDeclared(element.ToElement());
    }

    private int NavigateTo(Model.Element element)
    {
      return myFqnNavigator.NavigateTo(element.ToElement());
    }

    private RdTask<Unit> NavigateToFile(Lifetime lifetime, RdFileNavigationRequest request)
    {
      // Returned before navigation finishes. The continuation below sets its result later.
      var task = new RdTask<Unit>();

      // The path string is parsed in the solution's interaction context.
      var path = VirtualFileSystemPath.Parse(request.Path, mySolution.GetInteractionContext());
      // Project and framework are both optional. A missing project id gives a null project, and a
      // null framework string gives a null frameworkId.
      IProject? project = request.Project.HasValue ? myProjectModelViewHost.GetItemById<IProject>(request.Project.Value) : null;
      var frameworkId = request.TargetFrameworkId != null ? TargetFrameworkId.Create(request.TargetFrameworkId) : null;
      myLogger.Verbose($"Navigate to file '{request.Path}' in context of project '{project?.Name}' and framework '{frameworkId}'");
      // With no project, the universal module context is used. Example: a request with only a path
      // resolves in UniversalModuleReferenceContext.
      var moduleRefResolveContext = project?.GetResolveContext(frameworkId) ?? UniversalModuleReferenceContext.Instance;
      // The cookie keeps this resolve context in force while the navigation is started. It is
      // disposed after the read lock is released.
      using (var cookie = CompilationContextCookie.GetOrCreate(moduleRefResolveContext))
      {
        using (mySolution.Locks.UsingReadLock())
        {
          // The continuation runs on the guarded main-thread scheduler and uses the request
          // lifetime's cancellation token. It only marks the task as done and ignores the
          // navigation result.
          myFileSystemPathNavigator.NavigateToFile(path, navigateAction: NavigateAction.NavigateAlways)
            .ContinueWith((_, _) => { task.Set(Unit.Instance); }, null, lifetime.ToCancellationToken(), TaskContinuationOptions.None, mySolution.Locks.Tasks.GuardedMainThreadScheduler);
        }
      }

      return task;
    }
  }

  /// <summary>
  /// Maps protocol-model elements onto the FqnNavigation element type.
  /// </summary>
  static class RiderFqnNavigatorExtensions
  {
    /// <summary>
    /// Copies Fqn and Assembly as they are and converts only the kind.
    /// </summary>
    public static Element ToElement(this Model.Element element)
    {
      return new Element(ToElementKind(element.Kind), element.Fqn, element.Assembly);
    }

    /// <summary>
    /// Maps each of the three known kinds onto the enum member of the same name.
    /// </summary>
    private static Feature.Services.Navigation.FqnNavigation.ElementKind ToElementKind(this Model.ElementKind elementKind)
    {
      switch (elementKind)
      {
        case Model.ElementKind.Undefined:
          return Feature.Services.Navigation.FqnNavigation.ElementKind.Undefined;

        case Model.ElementKind.Type:
          return Feature.Services.Navigation.FqnNavigation.ElementKind.Type;

        case Model.ElementKind.Member:
          return Feature.Services.Navigation.FqnNavigation.ElementKind.Member;

        default:
          // Throws for any kind value outside the three mapped members.
          throw new ArgumentOutOfRangeException(nameof(elementKind));
      }
    }
  }
}
