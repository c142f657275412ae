/*
 * Holds the set of sequence points that the issues view is filtered by, exposed as an observable
 * property bound to the given lifetime.
 */
using System.Collections.Generic;
using DPA.Core.Model.Id;
using DPA.Core.Session;
using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace DPA.Core.Presentation.Impl
{
  [UsedImplicitly]
  public class FilterBySequencePoint
  {
    private readonly IToolWindowActivator myToolWindowActivator;

    public FilterBySequencePoint(Lifetime lifetime, IToolWindowActivator toolWindowActivator)
    {
      myToolWindowActivator = toolWindowActivator;
      Applied = new Property<IEnumerable<SequencePointId>>(lifetime, "DPA Issues Filter");
    }

    public IProperty<IEnumerable<SequencePointId>> Applied { get; }

    /// <summary>
    /// Brings the tool window up before publishing the new filter, so subscribers to Applied react
    /// while the window is already active.
    /// </summary>
    public void Apply(IEnumerable<SequencePointId> sequencePointIds)
    {
      myToolWindowActivator.Activate();
      Applied.Value = sequencePointIds;
    }
  }
}
