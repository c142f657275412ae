/*
 * Holds the print settings passed to the presenters; by default there is no symbols source and
 * methods are shown enhanced.
 */
using Debugger.Common;
using Mono.Debugging.Win32.CallStacks.Presenting.Managed;

namespace Mono.Debugging.Win32.CallStacks.Presenting;

public class FramePrintOptions
{
  public SymbolsSourceType SymbolsSourceType { get; init; } = SymbolsSourceType.None;

  public MethodPresentationMode MethodPresentationMode { get; init; } = MethodPresentationMode.Enhanced;
}
