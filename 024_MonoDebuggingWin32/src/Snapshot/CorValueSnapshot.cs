/*
 * Placeholder value for snapshot frames: one shared instance is handed out, and reading Value
 * throws a value error with the not-available message.
 */
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Win32.Frames;

namespace Mono.Debugging.Win32.Snapshot
{
  public class CorValueSnapshot : ICorValue
  {
    public ICorDebugValue Value => throw Mono.Debugging.Client.Values.ValueErrors.ValueError(Mono.Debugging.Resources.Strings.SnapshotVariable_NotAvailableMessage);

    public static readonly ICorValue Instance = new CorValueSnapshot();
  }
}
