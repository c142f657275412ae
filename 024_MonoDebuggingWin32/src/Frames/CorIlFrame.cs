/*
 * Exposes an IL frame's instruction pointer, argument and local values and their counts. Two of
 * these wrappers are equal when they wrap equal runtime frames.
 */
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Client.DebuggerOptions;

namespace Mono.Debugging.Win32.Frames
{
  /// <summary>A frame of a managed method on a thread's live call stack.</summary>
  public sealed class CorIlFrame : CorFrameBase, ICorIlFrame
  {
    /// <summary>
    /// The same object as the base Frame, kept under its IL frame type.
    /// </summary>
    private readonly ICorDebugILFrame myFrame;

    public CorIlFrame(DebugKind kind, ICorDebugILFrame frame) : base(kind, frame) => myFrame = frame;

    ICorDebugILFrame ICorIlFrame.GetCorDebugFrame() => myFrame;

    public IpAndMappingResult GetIPAndMappingResult()
    {
      var (ip, mappingResult) = myFrame.GetIPAndMappingResult();
      return new IpAndMappingResult(ip, mappingResult);
    }

    /// <summary>
    /// Gives null instead of an exception when GetIP fails.
    /// </summary>
    public IpAndMappingResult? GetIPAndMappingResultSafe() =>
      myFrame.GetIP(out var ip, out var mappingResult) >= 0 ? new IpAndMappingResult(ip, mappingResult) : null;

    /// <summary>
    /// Returns 0 when the enumeration fails. The same holds for the argument count below.
    /// </summary>
    public uint GetLocalsCount() => myFrame.EnumerateLocalVariables(out var count) >= 0 ? count : 0;

    public uint GetArgumentsCount() => myFrame.EnumerateArguments(out var count) >= 0 ? count : 0;

    public ICorValue GetArgument(int argumentIndex) => CorValue.Create(() =>
    {
      // The index is cast to uint, so a negative index becomes a large unsigned one.
      myFrame.GetArgument((uint)argumentIndex, out var value).AssertSucceeded("GetArgument");
      return value;
    });

    public ICorValue GetLocalVariable(int index) => CorValue.Create(() =>
    {
      myFrame.GetLocalVariable((uint)index, out var value).AssertSucceeded("GetLocalVariable");
      return value;
    });

    public override ICorDebugFrameEx.CorFrameType GetFrameType() => ICorDebugFrameEx.CorFrameType.ILFrame;

    /// <summary>
    /// An IL frame never equals a native or internal frame, even over the same stack position.
    /// </summary>
    public override bool Equals(ICorFrame other) => other is CorIlFrame frame && Equals(myFrame, frame.myFrame);

    public override bool Equals(object obj) => obj is ICorFrame other && Equals(other);

    /// <summary>
    /// Hashes the wrapped frame, which agrees with Equals.
    /// </summary>
    public override int GetHashCode() => myFrame.GetHashCode();
  }
}
