/*
 * Holds the current target framework chosen for each project, with a flag saying whether the
 * choice is automatic, and announces real changes. SetTargetFrameworkInternal checks the ID
 * against all known IDs and stores it in a concurrent dictionary keyed by project. It fires
 * ContextChanged with the project's search descriptor only when the stored pair differs.
 * TryGetCurrentTargetFrameworkId reads that dictionary under the read lock.
 * TrySetCurrentTargetFrameworkId resolves a descriptor and routes the store through
 * ExecuteOrQueue.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Interfaces;
using JetBrains.ProjectModel.Search;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.TargetFrameworks
{
  [SolutionInstanceComponent]
  public class RiderProjectContextProvider : IProjectContextProvider
  {
    private readonly IShellLocks myLocks;
    private readonly IBackendProjectModelLocator myProjectModelLocator;
    /// <summary>
    /// Backs ContextChanged; it is tied to the component lifetime passed to the constructor.
    /// </summary>
    private readonly Signal<IProjectSearchDescriptor> myContextChangedSignal;
    /// <summary>
    /// Maps each project to its chosen framework. A project with no entry reads as no choice,
    /// reported as null and automatic.
    /// </summary>
    private readonly ConcurrentDictionary<IProject, TargetFrameworkInfo> myTargetFrameworkInfos = new ConcurrentDictionary<IProject, TargetFrameworkInfo>();

    public RiderProjectContextProvider(Lifetime lifetime, IShellLocks locks, IBackendProjectModelLocator projectModelLocator)
    {
      myLocks = locks;
      myProjectModelLocator = projectModelLocator;
      myContextChangedSignal = new Signal<IProjectSearchDescriptor>(lifetime, "ContextChanged");
    }

    public ISignal<IProjectSearchDescriptor> ContextChanged => myContextChangedSignal;

    public void SetTargetFrameworkInternal(IProject project, TargetFrameworkId id, bool isAutomatic)
    {
      // An ID outside TargetFrameworkId.AllKnownIds fails the assertion; the message lists every
      // known ID's unique string, one per line.
      Assertion.Assert(TargetFrameworkId.AllKnownIds.Contains(id),
        "Unkonwn requested targetFrameworkId {0}.\nKnown are: {1}", id.UniqueString, DumpAllKnownIds());

      var value = new TargetFrameworkInfo(id, isAutomatic);
      var oldValue = myTargetFrameworkInfos.TryGetValue(project);

      // The store is skipped only when both the ID and the automatic flag match. Example: storing
      // F as automatic after F as manual counts as a change and fires. A missing old value never
      // compares equal, so the first store for a project always fires.
      if (value.Equals(oldValue)) return;
      myTargetFrameworkInfos[project] = value;

      // The signal fires after the dictionary is updated, so a handler that reads back through
      // this provider sees the new value.
      myContextChangedSignal.Fire(project.ToProjectSearchDescriptor());
    }

    public TargetFrameworkId TryGetCurrentTargetFrameworkId(IProjectSearchDescriptor projectSearchDescriptor, out bool isAutomatic)
    {
      using (myLocks.UsingReadLock())
      {
        var project = myProjectModelLocator.TryFindProject(projectSearchDescriptor);

        // A descriptor that resolves to no project is treated like a project with no stored
        // choice.
        var value = project != null ? myTargetFrameworkInfos.TryGetValue(project) : null;

        if (value == null)
        {
          isAutomatic = true;
          return null;
        }

        isAutomatic = value.IsAutomatic;
        return value.TargetFrameworkId;
      }
    }

    public bool TrySetCurrentTargetFrameworkId(IProjectSearchDescriptor projectSearchDescriptor, TargetFrameworkId targetFrameworkId)
    {
      var project = myProjectModelLocator.TryFindProject(projectSearchDescriptor);
      if (project == null)
        return false;

      // The store goes through ExecuteOrQueue, so it may happen after this method returns: true
      // means only that the project was found.
      myLocks.ExecuteOrQueue("ChangeProjectCurrentTagretFramework", () =>
      {
        SetTargetFrameworkInternal(project, targetFrameworkId, true);
      });
      return true;
    }

    /// <summary>
    /// Builds the assertion message, with one unique string per line.
    /// </summary>
    private string DumpAllKnownIds()
    {
      var builder = new StringBuilder();
      foreach (var id in TargetFrameworkId.AllKnownIds)
      {
        builder.AppendLine(id.UniqueString);
      }

      return builder.ToString();
    }

    /// <summary>
    /// Immutable pair of framework ID and automatic flag. Its value equality lets
    /// SetTargetFrameworkInternal skip stores that change nothing.
    /// </summary>
    private sealed class TargetFrameworkInfo : System.IEquatable<TargetFrameworkInfo>
    {
      public TargetFrameworkId TargetFrameworkId { get; }
      public bool IsAutomatic { get; }
      

      public TargetFrameworkInfo(TargetFrameworkId targetFrameworkId, bool isAutomatic)
      {
        TargetFrameworkId = targetFrameworkId;
        IsAutomatic = isAutomatic;
      }

      public bool Equals(TargetFrameworkInfo other)
      {
        if (ReferenceEquals(null, other)) return false;
        if (ReferenceEquals(this, other)) return true;
        return TargetFrameworkId.Equals(other.TargetFrameworkId) && IsAutomatic == other.IsAutomatic;
      }

      public override bool Equals(object obj)
      {
        if (ReferenceEquals(this, obj)) return true;
        return ReferenceEquals(this, obj) || obj is TargetFrameworkInfo other && Equals(other);
      }

      public override int GetHashCode()
      {
        unchecked
        {
          // Combines both fields. The unchecked block lets the multiplication by 397 wrap on
          // overflow instead of throwing.
          return (TargetFrameworkId.GetHashCode() * 397) ^ IsAutomatic.GetHashCode();
        }
      }
    }
  }
}
