using JetBrains.Annotations;
using Mono.Debugging.Evaluation;

namespace Mono.Debugging.Backend.Values.ValueReferences
{
  public static class ValueReferencePresenceEx
  {
    /// <summary>Whether the reference belongs to a frame (code can be run in the debuggee for it there).</summary>
    public static bool HasFrame([NotNull] this IValueReference reference) => reference.OriginatingFrame != null;

    /// <summary>Whether the reference gives a value (not null) when read with its session's options; false when reading fails.</summary>
    public static bool HasValue<TValue>([NotNull] this IValueReference<TValue> reference) where TValue : class
    {
      var frame = reference.OriginatingFrame;
      if (frame == null)
        return false;
      try
      {
        return reference.GetValue(frame.DebuggerSession.EvaluationOptions) != null;
      }
      catch (System.Exception e) when (e is ValueException or EvaluatorException)
      {
        return false;
      }
    }
  }
}
