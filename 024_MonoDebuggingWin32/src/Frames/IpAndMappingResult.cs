/*
 * Immutable pair of an instruction pointer and its CorDebugMappingResult, which can be
 * deconstructed into the two values.
 */
using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32.Frames;

public readonly struct IpAndMappingResult
{
  public IpAndMappingResult(uint ip, CorDebugMappingResult mappingResult)
  {
    IP = ip;
    MappingResult = mappingResult;
  }

  public uint IP { get; }

  public CorDebugMappingResult MappingResult { get; }

  public void Deconstruct(out uint ip, out CorDebugMappingResult mappingResult)
  {
    ip = IP;
    mappingResult = MappingResult;
  }
}
