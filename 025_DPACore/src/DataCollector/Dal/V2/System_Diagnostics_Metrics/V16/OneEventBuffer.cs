using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.System_Diagnostics_Metrics.V16;

namespace DPA.Core.DataCollector.Dal.V2.System_Diagnostics_Metrics.V16
{
	/// <summary>
	/// Holds one decoded metrics event; only the field that matches EventId belongs to the current
	/// event, the others keep what earlier events left in them.
	/// </summary>
	public class OneEventBuffer : BufferBase
	{
		public CounterRateValuePublishedId1 CounterRateValuePublishedId1;
		public GaugeValuePublishedId2 GaugeValuePublishedId2;
		public HistogramValuePublishedId3 HistogramValuePublishedId3;
		public UpDownCounterRateValuePublishedId4V1 UpDownCounterRateValuePublishedId4V1;

		public EventId EventId => (EventId)(byte)SystemData.EventId;
	}
}
