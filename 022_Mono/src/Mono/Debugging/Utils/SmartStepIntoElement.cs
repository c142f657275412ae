using JetBrains.Annotations;

namespace Mono.Debugging.Utils
{
  /// <summary>
  /// A call a line makes, as the method's IL has it: the call instruction's offset and the method
  /// it names (a constructor by its type's name); the call's text in the source and whether the
  /// source shows it at all, once matched with the host's call sites.
  /// </summary>
  public sealed class SmartStepIntoElement
  {
    public SmartStepIntoElement(uint offset, [NotNull] string methodName)
    {
      Offset = offset;
      MethodName = methodName;
    }

    public uint Offset { get; }

    [NotNull] public string MethodName { get; }

    /// <summary>The call's text in the source; null when it is not known.</summary>
    [CanBeNull] public string ExpressionText { get; set; }

    /// <summary>Whether the source does not show the call (the compiler made it).</summary>
    public bool IsHidden { get; set; }

    public override string ToString() => $"IL_{Offset:x4}: {ExpressionText ?? MethodName}";
  }
}
