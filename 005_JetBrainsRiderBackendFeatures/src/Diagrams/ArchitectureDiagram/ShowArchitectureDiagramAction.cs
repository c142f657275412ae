/*
 * Menu action that builds an architecture diagram for the current solution. It is enabled only
 * when the data context holds a solution.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Utils;
using JetBrains.Util;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Diagrams.ArchitectureDiagram
{
    [Action("ShowArchitectureDiagram", typeof(Strings), "ShowArchitectureDiagramActionText")]
    public class ShowArchitectureDiagramAction: IExecutableAction
    {
        public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
        {
            return context.GetData(ProjectModelDataConstants.SOLUTION) != null;
        }

        public void Execute(IDataContext context, DelegateExecute nextExecute)
        {
            var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
            if (solution == null) return;
            ICollection<IProject> projects = new List<IProject>();
            // Selected project-model elements are reduced to their projects. With no selection, or
            // when nothing is collected, every user-visible project is used instead.
            var elements = context.GetData(ProjectModelDataConstants.PROJECT_MODEL_ELEMENTS);
            if (elements != null)
                projects = ProjectModelGraphUtils.CollectProjects(elements.ToList());
            if (projects.IsEmpty())
                projects = solution.GetAllProjects().Where(project => project.IsProjectFromUserView()).ToList();
            // if we have single project -> build with referenced projects
            if (projects.Count() == 1)
            {
                // A single project is widened with the projects it references through
                // project-to-project references, and unresolved references are dropped. For
                // example, App referencing Core and Utils gives a diagram of all three.
                var referencedProjects = projects.SingleOrDefault()?.GetAllModuleReferences().OfType<IProjectToProjectReference>()
                    .SelectNotNull((reference) => reference.ResolveResult());
                if (referencedProjects != null)
                    projects.AddRange(referencedProjects);
            }
            
            // The provider builds the diagram from the final project list.
            context.GetComponent<ProjectDiagramProvider>().BuildProjectDiagramForCurrentSolution(projects);
        }
    }
}
