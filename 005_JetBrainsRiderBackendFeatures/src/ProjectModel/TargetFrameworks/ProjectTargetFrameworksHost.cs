/*
 * Keeps the protocol's per-project target framework model in step with the backend project model,
 * in both directions. Project additions and removals from the change manager create or tear down
 * one RdProjectTargetFramework entry per project. Each entry is keyed by the project's view host
 * ID and guarded by a child lifetime held in myLifetimeMap. Entries are filled with the project's
 * framework list and current framework. A current framework set on the protocol side is handed to
 * RiderProjectContextProvider. Context changes from ProjectContext and framework changes in the
 * project model refresh the matching entry.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.changes;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Interfaces;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Search;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Rider.Backend.Features.ProjectModel.TargetFrameworks;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.Appenders;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.TargetFrameworks
{
  [SolutionComponent]
  public class ProjectTargetFrameworksHost
  {
    /// <summary>
    /// Parent of every per-project lifetime created in ProcessChange, so all entries end when this
    /// component's lifetime ends.
    /// </summary>
    private readonly Lifetime myLifetime;
    private readonly ProjectModelViewHost myProjectModelViewHost;
    private readonly RiderProjectContextProvider myProjectContextProvider;
    private readonly ProjectContext myProjectContext;
    /// <summary>
    /// Protocol map from view host project ID to that project's target framework model. Entries are
    /// added only in ProcessChange and removed only when the lifetime created there ends.
    /// </summary>
    private readonly IViewableMap<int, RdProjectTargetFramework> myProtocolMap;
    /// <summary>
    /// One child lifetime per tracked project. Terminating it removes the project's protocol entry
    /// and ends its current framework subscription.
    /// </summary>
    private readonly IDictionary<IProject, LifetimeDefinition> myLifetimeMap;


    public ProjectTargetFrameworksHost(Lifetime lifetime, ISolution solution, ChangeManager changeManager,
      ProjectModelViewHost projectModelViewHost, ProjectModelAppender projectModelAppender,
      ProjectContext projectContext, RiderProjectContextProvider projectContextProvider, IBackendProjectModelLocator projectModelLocator)
    {
      myLifetime = lifetime;
      myProjectModelViewHost = projectModelViewHost;
      myProjectContext = projectContext;
      myProjectContextProvider = projectContextProvider;
      myProtocolMap = solution.GetProtocolSolution().GetProjectModelTasks().TargetFrameworks;
      
      myLifetimeMap = new Dictionary<IProject, LifetimeDefinition>();

      // Only the ProjectModelAppender part of a change set is handled, and change sets without
      // that part are ignored.
      changeManager.Changed2.Advise(lifetime, change =>
      {
        var projectModelHostChange = change.ChangeMap.GetChange<ProjectModelAppender.ProjectModelHostChange>(projectModelAppender);
        if (projectModelHostChange != null)
        {
          ProcessChange(projectModelHostChange);
        }
      });

      // The descriptor is resolved back to a project under the solution read lock; a descriptor
      // with no project, or a project without a protocol entry, causes no update.
      projectContext.ContextChanged.Advise(lifetime, projectSearchDescriptor =>
      {
        using (solution.Locks.UsingReadLock())
        {
          var project = projectModelLocator.TryFindProject(projectSearchDescriptor);
          if (project != null)
            UpdateTargetFrameworks(project);
        }
      });
    }

    private void ProcessChange(ProjectModelAppender.ProjectModelHostChange change)
    {
      // Removals run before additions. A project removed and re-added in the same change has its
      // lifetime terminated and its key freed before Dictionary.Add, which throws on a duplicate
      // key, sees it again.
      foreach (var removedProject in change.RemovedElements.OfType<IProject>())
      {
        var lifetimeDefinition = myLifetimeMap.GetValueSafe(removedProject);
        if (lifetimeDefinition == null)
          continue;

        lifetimeDefinition.Terminate();
        myLifetimeMap.Remove(removedProject);
      }

      foreach (var project in change.AddedElements.OfType<IProject>())
      {
        var projectId = myProjectModelViewHost.GetIdByItem(project);
        // An ID of 0 means the view host has no ID for the project, so it gets neither a protocol
        // entry nor a lifetime.
        if (projectId == 0) continue;

        var lifetimeDefinition = Lifetime.Define(myLifetime);
        var lifetime = lifetimeDefinition.Lifetime;

        myLifetimeMap.Add(project, lifetimeDefinition);

        var projectCopy = project;

        var rdProjectTargetFramework = new RdProjectTargetFramework
        {
        };

        // Values are filled in before the subscription starts and before the entry is published to
        // the protocol map.
        UpdateTargetFrameworks(project, rdProjectTargetFramework);

        // A framework chosen on the protocol side is turned back into a TargetFrameworkId from its
        // unique string. It is stored with its automatic flag under the project's read lock.
        rdProjectTargetFramework.CurrentTargetFrameworkId.Advise(lifetime,
          currentTargetFramework =>
          {
            var targetFrameworkId = TargetFrameworkId.Create(currentTargetFramework.Framework.Id);
            using (projectCopy.Locks.UsingReadLock())
            {
              myProjectContextProvider.SetTargetFrameworkInternal(projectCopy, targetFrameworkId, currentTargetFramework.IsAutomatic);
            }
          });

        myProtocolMap.Add(projectId, rdProjectTargetFramework);

        // Ending the project's lifetime, on removal or on shutdown, removes its protocol entry
        // under the same ID it was added with.
        lifetime.OnTermination(() => { myProtocolMap.Remove(projectId); });

      }

      // Projects whose target frameworks changed only have existing entries refreshed; a project
      // with no entry is skipped by the overload below.
      foreach (var changedProject in change.TargetFrameworkChanges)
      {
        UpdateTargetFrameworks(changedProject);
      }
    }

    /// <summary>
    /// Finds the project's protocol entry by view host ID. A null project, or one without an entry,
    /// is ignored.
    /// </summary>
    private void UpdateTargetFrameworks([CanBeNull] IProject project)
    {  
      if (project == null)
        return;

      var projectId = myProjectModelViewHost.GetIdByItem(project);
      var rdProjectTargetFramework = myProtocolMap.GetValueSafe(projectId);
      if (rdProjectTargetFramework == null)
        return;

      UpdateTargetFrameworks(project, rdProjectTargetFramework);
    }

    private void UpdateTargetFrameworks([NotNull] IProject project, [NotNull] RdProjectTargetFramework rdProjectTargetFramework)
    {
      var targetFrameworks = project.TargetFrameworkIds.Select(ToModel).ToList();
      var currentTargetFramework = new RdCurrentTargetFramework(
        ToModel(myProjectContext.GetCurrentTargetFrameworkId(project, out var isAutomatic)), isAutomatic);
      rdProjectTargetFramework.TargetFrameworkIds.SetValue(targetFrameworks);
      // The current framework is written only when it is missing or different. Example: after the
      // protocol side picks framework F and the provider stores it, a refresh computes the same F
      // and flag, finds them equal, and writes nothing, so the subscriber above is not triggered
      // by an unchanged value.
      if (!rdProjectTargetFramework.CurrentTargetFrameworkId.HasValue || !rdProjectTargetFramework.CurrentTargetFrameworkId.Value.Equals(currentTargetFramework))
      {
        rdProjectTargetFramework.CurrentTargetFrameworkId.SetValue(currentTargetFramework);
      }
    }

    /// <summary>
    /// Protocol form of a framework: its unique string as the ID, which the handler above parses
    /// back, plus its UI presentation text.
    /// </summary>
    [NotNull]
    private static RdTargetFramework ToModel([NotNull] TargetFrameworkId targetFrameworkId)
      => new RdTargetFramework(targetFrameworkId.UniqueString, targetFrameworkId.GetUIPresentation());
  }
}
