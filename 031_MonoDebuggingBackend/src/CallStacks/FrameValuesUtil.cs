/*
 * Builds the extra presentation for a stack frame whose method has pinned items. It collects value
 * references for a pinned this object, pinned arguments and pinned locals, then hands them to
 * PinToTopPresenter. It returns null when the session option is off, the method has nothing
 * pinned, no pinned value is found, or any exception is thrown; exceptions are logged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.Render.ValuePresenters;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Backend.CallStacks
{
  public static class FrameValuesUtil
  {
    private static readonly ILogger Log = Logging.Logger.GetLogger(typeof(FrameValuesUtil));
    [CanBeNull]
    public static IReadOnlyCollection<ValuePresentationPart> GetFrameExtraPresentation<TValue>(
      [NotNull] this IStackFrameInternal stackFrame,
      [NotNull] PrioritizedMembersManager prioritizedMembersManager, [NotNull] IValueServicesFacade<TValue> valueServices) where TValue : class
    {
      // Checked first, so when the option is off the frame's method and values are never read.
      if (!stackFrame.DebuggerSession.EvaluationOptions.PinToTopShouldChangePresentation)
        return null;

      var methodLite = stackFrame.PhysicalAdapter.Method;

      if (!prioritizedMembersManager.FrameHasPinnedItems(methodLite))
        return null;

      try
      {
        var valueReferences = new List<IValueReference<TValue>>();
        var evaluationOptions = stackFrame.DebuggerSession.EvaluationOptions;
        {
          // Current object that is being debugged (this)
          var currentObject = stackFrame.GetThis(evaluationOptions);
          if (currentObject != null)
          {
            // This is matched by its SimpleName, while arguments and locals are matched by their
            // reference's DefaultName.
            if (prioritizedMembersManager.IsLocalPinned(methodLite, currentObject.SimpleName))
              valueReferences.Add(((IValue<TValue>) currentObject).ValueReference);
          }
        }
        {
          // The cast throws for a value that is not an IValue<TValue>; the catch below turns that
          // into a logged null.
          valueReferences.AddRange(stackFrame.GetArguments2(evaluationOptions).Select(value => ((IValue<TValue>) value).ValueReference)
            .Where(reference => prioritizedMembersManager.IsLocalPinned(methodLite, reference.DefaultName)));
        }
        {
          valueReferences.AddRange(stackFrame.GetLocalVariables2(evaluationOptions).Select(value => ((IValue<TValue>) value).ValueReference)
            .Where(reference => prioritizedMembersManager.IsLocalPinned(methodLite, reference.DefaultName)));
        }
        if (valueReferences.Count == 0)
          return null;
        // Strings are ellipsized in this presentation, and no cancellation token is passed, so the
        // computation cannot be cancelled.
        return PinToTopPresenter<TValue>.ComputePinToTopPresentation(valueReferences, evaluationOptions.WithOverridden(o => o.EllipsizeStrings = true),
          CancellationToken.None, valueServices);
      }
      catch (System.Exception e)
      {
        Log.Error(e, "Failed to calculate extra presentation for frame pinned items");
        return null;
      }
    }
  }
}
