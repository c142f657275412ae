// Stand-in for the vendor platform's SolutionTechnologyProvider: the technologies that the
// solution's projects use, as the technology providers of the projects name them.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.IDE.UsageStatistics;
using JetBrains.Lifetimes;
using JetBrains.Application.Components;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.FeaturesStatistics
{
  [SolutionComponent]
  public class SolutionTechnologyProvider
  {
    private readonly ISolution mySolution;

    public SolutionTechnologyProvider(ISolution solution) => mySolution = solution;

    /// <summary>The technologies of the solution's projects, each once, in order of their names.</summary>
    public Task<List<string>> GetCsatTechnologies(Lifetime lifetime) => Task.Run(() =>
    {
      var providers = mySolution.GetComponents<IProjectTechnologyProvider>().ToList();
      return mySolution.GetAllProjects().SelectMany(project => providers.SelectMany(p => p.GetProjectTechnology(project)))
        .Distinct().OrderBy(t => t, System.StringComparer.Ordinal).ToList();
    }, lifetime);

    /// <summary>The technologies of the solution written as one string (separated by ';').</summary>
    public Task<string> GetEncodedTechnologies(Lifetime lifetime) =>
      GetCsatTechnologies(lifetime).ContinueWith(task => string.Join(";", task.Result), lifetime, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
  }
}
