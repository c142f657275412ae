// Stand-in for the vendor platform's SolutionsManager: opens a solution folder, which the shell's
// container then holds with the components of the solution (those marked [SolutionComponent], and
// its projects host's [ProjectsHostComponent], that
// the running zones allow) and the projects that the project model reads from the folder (of which
// the MSBuild host's listeners are told once they are created), and closes it again.
using System.Linq;
using System.Reflection;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.Impl;
using JetBrains.ProjectModel.Properties;
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  [ShellComponent]
  public class SolutionsManager
  {
    private readonly Lifetime myLifetime;
    private readonly ComponentContainer myShell;
    private readonly ProductConfigurations myConfigurations;
    private readonly ILogger myLogger;
    private LifetimeDefinition mySolutionLifetime;

    public SolutionsManager(Lifetime lifetime, ComponentContainer shell, ProductConfigurations configurations, ILogger logger)
    {
      myLifetime = lifetime;
      myShell = shell;
      myConfigurations = configurations;
      myLogger = logger;
    }

    /// <summary>The open solution once its components are created; null while none is open.</summary>
    public ISolution Solution => RealSolution.Value;

    public IViewableProperty<ISolution> RealSolution { get; } = new ViewableProperty<ISolution>(null);

    /// <summary>Fires with a solution that is opening, before its components are created.</summary>
    public ISignal<SolutionElement> SolutionContainerCreated { get; } = new Signal<SolutionElement>();

    /// <summary>The solution that is opening (its components being created), null at other times.</summary>
    public SolutionElement OpeningSolution { get; private set; }

    public ISolution OpenSolution(VirtualFileSystemPath directory, params object[] components) => OpenSolution(directory, null, components);

    /// <summary>
    /// Closes the open solution, then opens the folder and creates the solution's components (its
    /// daemon's stages too); the given objects are components of the solution from its start, and
    /// the solution is prepared as given before its container is announced.
    /// </summary>
    public ISolution OpenSolution(VirtualFileSystemPath directory, System.Action<SolutionElement> prepare, params object[] components)
    {
      CloseSolution();
      myLogger.Info($"Opening solution {directory}");
      mySolutionLifetime = myLifetime.CreateNested();
      mySolutionLifetime.Id = "Solution " + directory.Name;
      var solution = new SolutionElement(myShell, mySolutionLifetime.Lifetime, directory);
      foreach (var component in components) solution.Container.Register(component);
      prepare?.Invoke(solution);
      OpeningSolution = solution;
      try
      {
        SolutionContainerCreated.Fire(solution);
        solution.LoadProjects(myShell.GetComponents(typeof(IProjectPropertiesRequest)).Cast<IProjectPropertiesRequest>().SelectMany(r => r.RequestedProperties), myLogger);
        solution.Container.RegisterTypes(myConfigurations.ComponentTypes(typeof(SolutionComponentAttribute), typeof(SolutionInstanceComponentAttribute), typeof(ProjectsHost.ProjectsHostComponentAttribute), typeof(JetBrains.MelbeTra.Feature.Services.Daemon.DaemonStageAttribute)).ToList());
        // The solution's one client is the local IDE: its per-client components are the solution's too.
        solution.Container.RegisterTypes(myConfigurations.ComponentTypes(typeof(JetBrains.IDE.PerClientComponents.SolutionPerClientComponentAttribute))
          .Where(type => type.GetCustomAttribute<JetBrains.IDE.PerClientComponents.SolutionPerClientComponentAttribute>().ClientKind == JetBrains.IDE.PerClientComponents.ClientKind.Local).ToList());
        solution.Container.Compose();
        // The projects host's references builders tell the references of the projects they apply to.
        foreach (var project in solution.GetAllProjects().OfType<Impl.ProjectImpl>())
          project.ReferencesDescriptor = solution.Container.GetComponents(typeof(ProjectsHost.MsBuild.Extensions.IMsBuildProjectReferencesBuilder))
            .Cast<ProjectsHost.MsBuild.Extensions.IMsBuildProjectReferencesBuilder>().Where(builder => builder.IsApplicable(project.ProjectMark, project.ProjectProperties))
            .Select(builder => myLogger.Catch(() => builder.BuildProjectReferences(project.ProjectMark, project.ProjectProperties, project.MsBuildProject, _ => { }))).FirstOrDefault(built => built != null);
        // The MSBuild host tells its listeners of each project it loaded, once they exist.
        foreach (var project in solution.GetAllProjects().OfType<Impl.ProjectImpl>())
          foreach (ProjectsHost.MsBuild.IMsBuildProjectListener listener in solution.Container.GetComponents(typeof(ProjectsHost.MsBuild.IMsBuildProjectListener)))
            listener.OnProjectLoaded(project.ProjectMark, null, project.MsBuildProject);
      }
      finally
      {
        OpeningSolution = null;
      }
      RealSolution.Value = solution;
      // The operations that the solution's components run as it opens, the highest priority first (the
      // stand-in loads the projects with the solution, so they run once its components exist).
      var operations = solution.Container.GetComponents(typeof(ProjectsHost.SolutionHost.IPreSolutionLoadOperation))
        .Cast<ProjectsHost.SolutionHost.IPreSolutionLoadOperation>().OrderByDescending(operation => operation.Priority).ToList();
      System.Threading.Tasks.Task.Run(async () =>
      {
        foreach (var operation in operations) await operation.Execute();
      });
      return solution;
    }

    public void CloseSolution()
    {
      if (mySolutionLifetime == null) return;
      myLogger.Info($"Closing {Solution}");
      RealSolution.Value = null;
      mySolutionLifetime.Terminate();
      mySolutionLifetime = null;
    }
  }
}
