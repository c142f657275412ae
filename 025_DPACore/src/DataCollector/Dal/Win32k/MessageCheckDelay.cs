namespace DPA.Core.DataCollector.Dal.Win32k
{
  /// <summary>A window's thread checked its message queue this long after the last time: the UI did not respond meanwhile.</summary>
  public readonly record struct MessageCheckDelay(uint ThreadId, uint DelayTimeMs);
}
