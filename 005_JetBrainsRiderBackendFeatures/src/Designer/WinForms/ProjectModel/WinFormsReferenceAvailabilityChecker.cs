/*
 * Decides for each project whether the WinForms designer is available by checking whether the
 * current target framework's assembly references include System.Windows.Forms. It caches the
 * answer by project GUID. A change-manager subscription evicts a project's cached answer whenever
 * a project-model change delta carries an old project, so the next query recomputes it.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.changes;
using JetBrains.Application.Components;
using JetBrains.Application.Components.Initialization;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.Lifetimes;

namespace JetBrains.Rider.Backend.Features.Designer.WinForms.ProjectModel
{
  [SolutionComponent(InstantiationEx.PrivateComponent)]
  public class WinFormsReferenceAvailabilityChecker : IWinFormsDesignerAvailabilityChecker
  {
    private const string SystemWindowsForms = "System.Windows.Forms";

    [NotNull]
    private readonly ConcurrentDictionary<Guid, bool> myProjectWinFormsInfo =
      new ConcurrentDictionary<Guid, bool>();

    public WinFormsReferenceAvailabilityChecker(Lifetime lifetime, ILazy<ISolution> solution,
      ILazy<ChangeManager> changeManager)
    {
      changeManager.Value.Changed.Advise(lifetime, change =>
      {
        // Changes that do not touch this solution's project model are ignored.
        var projectModelChange = change.ChangeMap.GetChange<ProjectModelChange>(solution.Value);
        if (projectModelChange == null)
          return;

        var visitor = new RecursiveProjectModelChangeDeltaVisitor(delta =>
        {
          var oldProject = delta.GetOldProject();
          if (oldProject != null)
          {
            myProjectWinFormsInfo.TryRemove(oldProject.Guid, out _);
          }
        });

        visitor.VisitDelta(projectModelChange);
      });
    }

    public bool IsDesignerAvailable(IProject project)
    {
      if (myProjectWinFormsInfo.TryGetValue(project.Guid, out var isAvailable))
        return isAvailable;

      // The match is an exact, case-sensitive name comparison, so a reference whose name differs
      // only in case does not count.
      var winFormsReference = project
        .GetAssemblyReferences(project.GetCurrentTargetFrameworkId())
        .Any(reference => reference.Name.Equals(SystemWindowsForms));

      // The indexer overwrites any value stored meanwhile by a concurrent query for the same
      // project.
      myProjectWinFormsInfo[project.Guid] = winFormsReference;

      return winFormsReference;
    }
  }
}
