/*
 * Mirrors the detector's dotMemoryUnit availability flag into
 * ActionsModel.DotMemoryUnitAvailability for the component's lifetime. A local property receives
 * the detector value, deferred onto the current dispatcher. Its change handler copies each new
 * value into the model.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.dotMemoryUnit.Interop.Ide;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Threading;

namespace JetBrains.Rider.Backend.Features.Actions
{
  [ShellComponent]
  public class RiderDotMemoryUnitAvailability
  {
    public RiderDotMemoryUnitAvailability(ShellLocks locks, [NotNull] Lifetime lifetime,
      [NotNull] ActionsModel model, [NotNull] IDotMemoryUnitDetector dotMemoryUnitDetector)
    {
      if (model == null)
        throw new ArgumentNullException("model");
      var property = new Property<bool>("IsDotMemoryUnitAvailable");

      // When async behaviour is not allowed the property is never fed, so the model value is left
      // untouched.
      if (locks.Dispatcher.IsAsyncBehaviorAllowed.Value)
        dotMemoryUnitDetector.DotMemoryUnitAvailable.FlowDeferredInto(lifetime, JetDispatcher.CurrentDispatcher,
          property);

      property.Change.Advise(lifetime, args =>
        {
          if (args.HasNew)
            model.DotMemoryUnitAvailability.Value = args.New;
        }
      );
    }
  }
}
