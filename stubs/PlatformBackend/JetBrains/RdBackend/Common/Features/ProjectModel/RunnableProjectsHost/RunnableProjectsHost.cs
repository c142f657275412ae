// Stand-in for the vendor platform's host of the runnable projects: once the solution's components
// are created, it asks every runnable-project provider about each project of the solution and
// publishes what they answer to the IDE's model, but the kinds that a provider which answered for the
// same project hides.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.RunnableProjectsHost
{
  [SolutionComponent]
  public class RunnableProjectsHost
  {
    private readonly ISolution mySolution;
    private readonly IEnumerable<IRunnableProjectProvider> myProviders;
    private readonly ILogger myLogger;

    public RunnableProjectsHost(Lifetime lifetime, ISolution solution, IEnumerable<IRunnableProjectProvider> providers, ILogger logger)
    {
      mySolution = solution;
      myProviders = providers;
      myLogger = logger;
      Refresh();
    }

    /// <summary>The runnable projects of one project, from every provider, but the kinds that the providers which answer hide.</summary>
    public List<RunnableProject> CreateRunnableProjects(IProject project)
    {
      var result = new List<RunnableProject>();
      var hidden = new HashSet<RunnableProjectKind>();
      foreach (var provider in myProviders)
      {
        try
        {
          var runnable = provider.CreateRunnableProject(project, project.Name, project.Name, null);
          if (runnable == null) continue;
          result.Add(runnable);
          hidden.UnionWith(provider.HiddenRunnableProjectKinds);
        }
        catch (Exception e)
        {
          myLogger.Error(e, $"{provider.GetType().Name} failed on {project}");
        }
      }
      return result.Where(p => !hidden.Contains(p.Kind)).ToList();
    }

    /// <summary>Computes the runnable projects of the solution again and publishes them.</summary>
    public void Refresh()
    {
      var projects = mySolution.GetAllProjects().SelectMany(CreateRunnableProjects).ToList();
      mySolution.GetProtocolSolution().GetRunnableProjectsModel().Projects.Value = projects;
    }
  }
}
