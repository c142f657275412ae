using System.Linq;
using DPA.Core.Model.Id;

namespace DPA.Core.Model.Session
{
  /// <summary>A module as a session loaded it; it names its stored module once that is persisted.</summary>
  public class MetadataModule
  {
    public MetadataModule(string name) => Name = name;

    public string Name { get; }
    public Module Module { get; set; }
  }

  /// <summary>A method as a session loaded it; it names its stored method once that is persisted.</summary>
  public class MetadataMethod
  {
    public MetadataMethod(MetadataModule metadataModule, Method method)
    {
      MetadataModule = metadataModule;
      Method = method;
    }

    public MetadataModule MetadataModule { get; }
    public Method Method { get; set; }
    public MethodNameParts MethodNameParts => Method.NameParts;
  }

  /// <summary>A frame of a stack seen in a session: its method, where in it, and whether that is user code.</summary>
  public class RuntimeStackFrame
  {
    public RuntimeStackFrame(MetadataMethod method, int ilOffset, SequencePoint sequencePoint, bool isUserCode)
    {
      Method = method;
      IlOffset = ilOffset;
      SequencePoint = sequencePoint;
      IsUserCode = isUserCode;
    }

    public MetadataMethod Method { get; }
    public int IlOffset { get; }
    public SequencePoint SequencePoint { get; }
    public bool IsUserCode { get; }

    /// <summary>The session's index of the frame's method.</summary>
    public int ManagedMethodIndex { get; init; }
  }

  /// <summary>A stack seen in a session, innermost frame first.</summary>
  public class RuntimeStackTrace
  {
    public RuntimeStackFrame[] StackFrames { get; set; } = System.Array.Empty<RuntimeStackFrame>();

    public RuntimeStackFrame FirstUserFrame => StackFrames.FirstOrDefault(frame => frame != null && frame.IsUserCode);

    public bool HasUserFrame => FirstUserFrame != null;

    /// <summary>The stack as the model keeps it, not stored yet: its ids are empty.</summary>
    public StackTrace GetStackTrace() =>
      new StackTrace(StackTraceId.Empty, StackFrames
        .Select(frame => frame?.Method?.Method == null ? null : new StackFrame(StackFrameId.Empty, frame.Method.Method, frame.SequencePoint, frame.IlOffset))
        .ToArray());
  }

  /// <summary>Where each IL offset of a method begins in its native code.</summary>
  public sealed record ILToNativeMap(int[] IlOffsets, int[] NativeOffsets);

  /// <summary>The modules a session loaded.</summary>
  public interface ISessionModules
  {
  }
}
