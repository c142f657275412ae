/*
 * Wraps a runtime frame in a subclass chosen by the frame's COM interface. The base holds the
 * debug kind and the frame, and shares the function, token, caller and just-my-code queries among
 * IL, native and internal frames.
 */
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.Frames
{
  /// <summary>A frame of a thread's live call stack, over the runtime's frame.</summary>
  public abstract class CorFrameBase : ICorFrame
  {
    protected readonly DebugKind Kind;

    protected CorFrameBase(DebugKind kind, [NotNull] ICorDebugFrame frame)
    {
      Kind = kind;
      Frame = frame;
    }

    [NotNull] protected ICorDebugFrame Frame { get; }

    /// <summary>The frame of the runtime's frame, of the kind its interfaces tell.</summary>
    [CanBeNull]
    public static ICorFrame Create(DebugKind kind, [CanBeNull] ICorDebugFrame frame) => frame switch
    {
      null => null,
      ICorDebugILFrame ilFrame => new CorIlFrame(kind, ilFrame),
      ICorDebugNativeFrame nativeFrame => new CorNativeFrame(kind, nativeFrame),
      ICorDebugInternalFrame internalFrame => new CorInternalFrame(kind, internalFrame),
      _ => null
    };

    public ICorDebugFunction GetFunctionSafe() => Frame.GetFunctionSafe();

    public ICorDebugFunction GetFunction() => Frame.GetFunction();

    /// <summary>
    /// Returns 0 when the token cannot be read.
    /// </summary>
    public uint GetFunctionTokenSafe() => Frame.GetFunctionToken(out var token) >= 0 ? token : 0;

    public abstract ICorDebugFrameEx.CorFrameType GetFrameType();

    public ICorDebugFrame GetCorDebugFrame() => Frame;

    public bool IsJustMyCodeFrame() => CorDebugFunctionUtil.IsJustMyCode(GetFunctionSafe(), Kind);

    /// <summary>
    /// The caller is wrapped with the same debug kind. The result is null when there is no caller
    /// or its kind is none of the three.
    /// </summary>
    public ICorFrame GetCallerSafe() => Create(Kind, Frame.GetCallerSafe());

    /// <summary>
    /// A frame of a live stack is never an exception trace.
    /// </summary>
    public bool IsExceptionTrace => false;

    public abstract bool Equals(ICorFrame other);
  }
}
