/*
 * Stands in for a stack frame recorded from an exception trace, where no live ICorDebug frame
 * exists. It keeps only the module, function token, frame type and stored IP mapping it was built
 * with. The function object is resolved from the module by token on first need and cached, and the
 * Just My Code check uses it with the stored debug kind. Locals and arguments report a count of
 * zero, and any index yields the shared CorValueSnapshot, whose value access fails.
 */
using System;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Util;
using Mono.Debugging.Client;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.Utils;
using static JetBrains.Debugger.CorApi.ComInterop.ICorDebugFrameEx;

namespace Mono.Debugging.Win32.Snapshot
{
  public class CorExceptionFrame : ICorIlFrame
  {
    public ICorDebugModule Module;
    private readonly DebuggerOptions.DebugKind myDebugKind;
    private readonly CorFrameType myFrameType;
    private readonly IpAndMappingResult myIpAndMappingResult;
    private ICorDebugFunction myFunction;

    public uint FunctionToken { get; }

    public CorExceptionFrame(DebuggerOptions.DebugKind debugKind, ICorDebugModule module, CorFrameType frameType,
      IpAndMappingResult ipAndMappingResult, uint functionToken)
    {
      myDebugKind = debugKind;
      myFrameType = frameType;
      myIpAndMappingResult = ipAndMappingResult;
      Module = module;
      FunctionToken = functionToken;
    }

    public bool Equals(ICorFrame other)
    {
      throw new NotSupportedException();
    }

    public ICorDebugFunction GetFunctionSafe() => GetFunction();

    /// <summary>
    /// ??= keeps the first non-null lookup; a null result is not cached, so the next call looks the
    /// token up again.
    /// </summary>
    public ICorDebugFunction GetFunction() =>
      myFunction ??= ICorDebugModuleEx.GetFunctionFromToken(Module, FunctionToken);

    public uint GetFunctionTokenSafe() => FunctionToken;

    public CorFrameType GetFrameType() => myFrameType;

    /// <summary>
    /// Both GetCorDebugFrame members return null because no live frame backs this object.
    /// </summary>
    ICorDebugILFrame ICorIlFrame.GetCorDebugFrame() => null;

    public IpAndMappingResult GetIPAndMappingResult() => myIpAndMappingResult;

    public IpAndMappingResult? GetIPAndMappingResultSafe() => myIpAndMappingResult;

    public uint GetLocalsCount()
    {
      return 0;
    }

    public uint GetArgumentsCount()
    {
      return 0;
    }

    public ICorValue GetArgument(int argumentIndex)
    {
      return CorValueSnapshot.Instance;
    }

    public ICorValue GetLocalVariable(int index)
    {
      return CorValueSnapshot.Instance;
    }

    public ICorDebugFrame GetCorDebugFrame()
    {
      return null;
    }

    public bool IsJustMyCodeFrame() =>
      CorDebugFunctionUtil.IsJustMyCode(GetFunction(), myDebugKind);

    public ICorFrame GetCallerSafe()
    {
      throw new NotSupportedException();
    }

    public bool IsExceptionTrace => true;
  }
}
