/*
 * Contract for a receiver of runtime events: it states the level and keywords it needs and handles
 * each event written.
 */
using System.Diagnostics.Tracing;

namespace JetBrains.Rider.Backend.Product.PerformanceMonitoring;

public interface IRuntimeEventConsumer
{
  EventLevel EventLevel { get; }
  EventKeywords EventKeywords { get; }
  
  void ConsumeEvent(EventWrittenEventArgs eventArgs);
}
