/*
 * Holds what a debugger reports about one stack frame, filled either through the full constructor
 * or through the parameterless one and setters. Initializers give location, language, identity and
 * presentations empty values, so they are non-null even when never set. Presentation is a shortcut
 * over Presentations: reading it yields the enhanced form, and writing it replaces both raw and
 * enhanced with one value. Dump lists every public property of the runtime type through
 * reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mono.Debugging.Backend;

namespace Mono.Debugging.Client.CallStacks
{
  public class StackFrameProperties : IStackFrameProperties
  {
    public SourceLocation SourceLocation { get; set; } = new(string.Empty, null, 0, 0, 0, 0, null);

    public string Language { get; set; } = string.Empty;

    public StackFrameIdentity Identity { get; set; } = new(string.Empty, string.Empty, string.Empty, string.Empty);

    public MethodSignaturePresentations Presentations { get; set; } = MethodSignaturePresentations.For(MethodSignaturePresentation.ForMethod(string.Empty));

    /// <summary>
    /// Sets every property except IsLambda and ExtraPresentation, which stay false and null.
    /// </summary>
    public StackFrameProperties
    (
      StackFrameOrigin frameOrigin,
      SourceLocation sourceLocation,
      long ilOffset,
      string language,
      bool isAsync,
      bool isCompletedAsync,
      bool isIterator,
      bool isExceptionTrace,
      bool isDebuggerHidden,
      bool hasDebugInfo,
      StackFrameIdentity identity,
      MethodSignaturePresentations presentations,
      StackFrameKind frameKind,
      bool canRefresh,
      uint methodToken
    )
    {
      FrameOrigin = frameOrigin;
      SourceLocation = sourceLocation;
      ILOffset = ilOffset;
      Language = language;
      IsAsync = isAsync;
      IsCompletedAsync = isCompletedAsync;
      IsIterator = isIterator;
      IsExceptionTrace = isExceptionTrace;
      IsDebuggerHidden = isDebuggerHidden;
      HasDebugInfo = hasDebugInfo;
      Identity = identity;
      Presentations = presentations;
      FrameKind = frameKind;
      CanRefresh = canRefresh;
      MethodToken = methodToken;
    }

    public StackFrameProperties() { }

    public StackFrameOrigin FrameOrigin { get; set; }

    public long ILOffset { get; set; }

    public bool IsAsync { get; set; }

    public bool IsLambda { get; set; }

    public bool IsCompletedAsync { get; set; }

    public bool IsIterator { get; set; }

    public bool IsExceptionTrace { get; set; }

    public bool IsDebuggerHidden { get; set; }

    public bool HasDebugInfo { get; set; }

    public MethodSignaturePresentation Presentation {
      get => Presentations.Enhanced;
      // Any separate raw presentation is lost, because both halves become the given value.
      set => Presentations = MethodSignaturePresentations.For(value);
    }

    public uint MethodToken { get; set; }

    public StackFrameKind FrameKind { get; set; }

    public bool CanRefresh { get; set; }

    public IReadOnlyCollection<ValuePresentationPart>? ExtraPresentation { get; set; }

    public string Dump()
    {
      var builder = new StringBuilder("[StackFrameProperties: ");
      // GetType returns the runtime type, so a subclass's public properties are dumped too.
      var properties = GetType().GetProperties();

      // The index lets the last property close the bracket instead of adding a separator, e.g.
      // three properties give "A = 1, B = 2, C = 3]".
      foreach (var (prop, i) in properties.Select((x, i) => (x, i))) {
        builder.Append(string.Format("{0} = {1}", prop.Name, prop.GetValue(this)));
        if (i + 1 == properties.Length)
          builder.Append("]");
        else
          builder.Append(", ");
      }

      return builder.ToString();
    }
  }
}
