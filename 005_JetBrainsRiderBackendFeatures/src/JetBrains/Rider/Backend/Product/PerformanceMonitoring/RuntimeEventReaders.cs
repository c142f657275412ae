using System;
using System.Diagnostics.Tracing;

namespace JetBrains.Rider.Backend.Product.PerformanceMonitoring
{
  /// <summary>
  /// Reads the fields of a runtime event by their names in the event's payload, and when and on
  /// which thread the event was written.
  /// </summary>
  public static class RuntimeEventReaders
  {
    /// <summary>
    /// The field's value converted to the type asked (the runtime writes its counts as unsigned
    /// numbers); the type's default where the event has no such field.
    /// </summary>
    public static T GetFieldValue<T>(this EventWrittenEventArgs eventArgs, string fieldName)
    {
      var index = eventArgs.PayloadNames?.IndexOf(fieldName) ?? -1;
      if (index < 0 || eventArgs.Payload == null || index >= eventArgs.Payload.Count || eventArgs.Payload[index] == null)
        return default;
      var value = eventArgs.Payload[index];
      return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T));
    }

    /// <summary>When the event was written (UTC, as the runtime writes it).</summary>
    public static DateTime GetTimestamp(this EventWrittenEventArgs eventArgs) => eventArgs.TimeStamp;

    /// <summary>The operating system's id of the thread that wrote the event.</summary>
    public static long GetOSThreadID(this EventWrittenEventArgs eventArgs) => eventArgs.OSThreadId;
  }
}
