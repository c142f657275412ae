namespace DPA.Core.Assembler
{
  /// <summary>
  /// A handle together with the process that owns it, so that another process (the collector) can
  /// duplicate it: the streaming file a session writes.
  /// </summary>
  public readonly record struct InterProcessHandle(int OwnerPid, int Handle);
}
