/*
 * Menu action that builds an architecture diagram for the current solution. It uses the projects
 * found in the selected project model elements, or all user-visible projects if the selection
 * yields none. A single chosen project is extended with the projects it references directly.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Diagnostics;
using JetBrains.Rider.Backend.Resources;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Utils;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Diagrams.ArchitectureDiagram
{
  [Action("ShowArchitectureDiagram", typeof(Strings), "ShowArchitectureDiagramActionText")]
  public class ShowArchitectureDiagramAction : IExecutableAction
  {
    /// <summary>
    /// The action is enabled whenever the data context holds a solution.
    /// </summary>
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate) =>
      context.GetData(ProjectModelDataConstants.SOLUTION) != null;

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
      if(solution == null) return;

      // Starts empty so that a missing selection falls through to the whole-solution case.
      ICollection<IProject> projects = new List<IProject>();
      var modelElements = context.GetData(ProjectModelDataConstants.PROJECT_MODEL_ELEMENTS);
      if(modelElements != null)
        projects = ProjectModelGraphUtils.CollectProjects(modelElements.ToList());

      if (projects.IsEmpty())
        projects = solution.GetAllProjects().Where(project => ProjectUtil.IsProjectFromUserView(project)).ToList();

      // Example: selecting only project A that references B and C yields A, B and C, with
      // unresolved references skipped. With two or more projects, no references are added.
      if (projects.Count == 1)
      {
         var referencedProjects = projects.SingleOrDefault()?.GetAllModuleReferences().OfType<IProjectToProjectReference>()
           .SelectNotNull(reference => reference.ResolveResult());
         if (referencedProjects != null)
           projects.AddRange(referencedProjects);
      }
      // The diagram provider is resolved through the data context's component lookup.
      context.GetComponent<ProjectDiagramProvider>().BuildProjectDiagramForCurrentSolution(
        projects);
    }
  }
}
