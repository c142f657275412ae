/*
 * Base for filters that act as one option in a group. Each option has a display name and an
 * activation callback supplied by the subclass; Activate invokes the callback, and subclasses
 * provide GetData.
 */
using System;
using System.Threading.Tasks;
using JetBrains.DotTrace.Common;
using JetBrains.DotTrace.Features.Filtration.InstantiatedFilters;
using JetBrains.Annotations;
using JetBrains.DotTrace.DataStructures.CallTree;
using JetBrains.DotTrace.DataStructures.Other;

namespace JetBrains.DotTrace.Sdk.SnapshotScope.Filters
{
  public abstract class ToggleFilterBase : IToggleFilter, IFilter
  {
    /// <summary>
    /// Activate runs this callback as given, so any change to the model happens inside it.
    /// </summary>
    private readonly Action myActivateAction;

    public abstract Task<FilterData> GetData();

    protected ToggleFilterBase(string name, Action activateAction)
    {
      Name = name;
      myActivateAction = activateAction;
    }

    public string Name { get; }

    public void Activate()
    {
      myActivateAction();
    }
  }
}
