using System.Collections.Generic;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.RunConfiguration;

/// <summary>
/// The IDE's run configurations of the solution and the templates it creates them from, as its
/// model holds them (none until the IDE sets them); running one, or creating one from a template
/// and running it, is asked of the IDE.
/// </summary>
[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class RunConfigurationHost
{
  private readonly Lifetime myLifetime;
  private readonly RunConfigurationModel myModel;

  public RunConfigurationHost(Lifetime lifetime, ISolution solution)
  {
    myLifetime = lifetime;
    myModel = solution.GetProtocolSolution().GetRunConfigurationModel();
  }

  public IReadOnlyList<Rider.Model.RunConfiguration> AvailableConfigurations =>
    myModel.Configurations.Maybe.ValueOrDefault ?? new List<Rider.Model.RunConfiguration>();

  public IReadOnlyList<RunConfigurationTemplate> AvailableTemplates =>
    myModel.Templates.Maybe.ValueOrDefault ?? new List<RunConfigurationTemplate>();

  public void Run(Rider.Model.RunConfiguration configuration) => myModel.Run.Start(myLifetime, configuration);

  public void CreateAndRun(RunConfigurationTemplate template) => myModel.CreateAndRun.Start(myLifetime, template);
}
