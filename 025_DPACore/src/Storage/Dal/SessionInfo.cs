/*
 * Describes a process session by name and path string ids plus a start time stored as raw ticks;
 * unlike the sized records, it declares no fixed Size.
 */
using System;
using System.Runtime.InteropServices;
using DPA.Core.Model.Id;
using DPA.Core.Util;

namespace DPA.Core.Storage.Dal
{
  [StructLayout(LayoutKind.Explicit)]
  public readonly struct SessionInfo
  {
    [FieldOffset(0)]
    public readonly StringId ProcessName;
    [FieldOffset(8)]
    public readonly StringId ProcessPath;
    [FieldOffset(16)]
    private readonly long myStartTimestampTicks;

    public SessionInfo(StringId processName, StringId processPath, DateTime startTimestamp)
    {
      ProcessName = processName;
      ProcessPath = processPath;
      myStartTimestampTicks = startTimestamp.Ticks;
    }

    /// <summary>
    /// Only the ticks are stored, so the Kind of the DateTime passed in is lost. This property
    /// always reports Utc: a local time comes back with the same ticks, labelled UTC.
    /// </summary>
    public DateTime StartTimestamp => new DateTime(myStartTimestampTicks, DateTimeKind.Utc);

    public override int GetHashCode()
    {
      return HashEx.AddHash(HashEx.AddHash(ProcessName.GetHashCode(), ProcessPath.GetHashCode()), myStartTimestampTicks.GetHashCode());
    }
  }
}
