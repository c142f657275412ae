/*
 * Connects the diagrams protocol model to ProjectDiagramProvider. Requests from the frontend
 * arrive on the model's signals and call, and the constructor's handlers forward them to the
 * provider. The provider sends its results back through the public methods, which either write to
 * the model's map or fire its signals. The handlers stay subscribed for as long as the lifetime
 * given to the constructor.
 */
using System.Collections.Generic;
using JetBrains.Application.Notifications;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Graph;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Diagrams.ArchitectureDiagram
{
  [SolutionComponent]
  public class DiagramHost
  {
    private readonly ISolution mySolution;
    private readonly DiagramsModel myDiagramsModel;
    private readonly ProjectModelViewHost myViewHost;

    /// <summary>
    /// Resolved from the solution on every access rather than injected, because
    /// ProjectDiagramProvider itself takes a DiagramHost in its constructor.
    /// </summary>
    private ProjectDiagramProvider ProjectDiagramProvider
    {
      get { return mySolution.GetComponent<ProjectDiagramProvider>();}
    }

    public DiagramHost(Lifetime lifetime, ISolution solution, ProjectModelViewHost viewHost)
    {
      mySolution = solution;
      myViewHost = viewHost;
      myDiagramsModel = solution.GetProtocolSolution().GetDiagramsModel();
      
      myDiagramsModel.IncludeTransitive.Advise(lifetime, includeTransitive =>
      {
        ProjectDiagramProvider.IncludeTransitive(includeTransitive.ScopeInfo.Fqn, includeTransitive.Enabled, includeTransitive.ScopeInfo.Scope);
      });

      myDiagramsModel.OpenProjectDiagram.Advise(lifetime, path =>
      {
        ProjectDiagramProvider.OpenProjectDiagram(path);
      } );
      
      myDiagramsModel.FindEdgeUsages.Advise(lifetime, (usages) =>
      {
        ProjectDiagramProvider.FindEdgeUsages(usages);
      });
      
      // The call handler runs the save synchronously and returns a task that is already completed;
      // it does not use its lifetime argument.
      myDiagramsModel.SaveProjectDiagram.Set((lt,s) =>
      {
        ProjectDiagramProvider.SaveProjectDiagram(s.Fqn, s.Path);
        return RdTask<Unit>.Successful(Unit.Instance);
      } );
      
      myDiagramsModel.CalculateCoupling.Advise(lifetime, (coupling) =>
      {
        ProjectDiagramProvider.RescanCoupling(coupling.Enabled, coupling.Fqn);
      });
      
      myDiagramsModel.ScopeChanged.Advise(lifetime, info =>
      {
        ProjectDiagramProvider.ChangeScope(info.Fqn,info.Scope);
      } );
    }

    public void ShowProjectDiagram(string fqn, RdProjectDiagramModel model)
    {
      // The model is stored under fqn before the signal fires, so whoever receives the fqn can
      // already find the model in the map.
      myDiagramsModel.DiagramsMap[fqn] = model;
      myDiagramsModel.ShowProjectDiagram.Fire(fqn);
    }

    public void UpdateProjectDiagramScope(string fqn, List<int> scope)
    {
      myDiagramsModel.ScopeChanged.Fire(new RdScopeInfo(fqn,scope));
      // Recomputes the view graph for the new scope with diff, paths and NuGet display all off,
      // and sends only the resulting diff.
      ProjectDiagramProvider.UpdateProjectDiagramViewModel(fqn, scope, false, false, false);
    }

    public void UpdateProjectDiagram(string fqn, GraphDiff diff)
    {
      var rdDiff = diff.ToRdDiagramDiff(myViewHost, fqn);
      // When the conversion produces no value, nothing is sent to the frontend.
      if (rdDiff.HasValue)
        myDiagramsModel.ArchitectureDiagramDiff.Fire(rdDiff.Value);
    }

    public void UpdateProjectDiagramEdges(string fqn, List<RdDiagramEdge> edgesToUpdate)
    {
      myDiagramsModel.EdgeChange.Fire(new RdEdgeChangesForProject(fqn, edgesToUpdate));
    }
  }
}
