/*
 * Holds one decoded profiler-session event. Parser in this namespace fills the inherited
 * SystemData header, then sets exactly one of these fields, or the inherited StackWalk, according
 * to EventId.
 */
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.ProfilerSessionDataProvider;

namespace DPA.Core.DataCollector.Dal.V2.ProfilerSessionDataProvider
{
	public class OneEventBuffer : BufferBase
	{
		public MainThreadId4 MainThreadId4;

		public LogReportId7 LogReportId7;

		public LogReportId14V1 LogReportId14V1;

		public LostEventsBeginId8 LostEventsBeginId8;

		public LostEventsEndId9 LostEventsEndId9;

		public ProviderInUseId10 ProviderInUseId10;

		public SessionInterruptedId13V1 SessionInterruptedId13V1;

		public SessionInterruptedId2 SessionInterruptedId2;

		public SessionStartId1 SessionStartId1;

		public SessionStartId11V1 SessionStartId11V1;

		public SessionStopId12V1 SessionStopId12V1;

		public SessionStopId3 SessionStopId3;

		public ThreadNameId5 ThreadNameId5;

		public ThreadRootId6 ThreadRootId6;

		/// <summary>
		/// Truncates the header id to a byte before the enum cast, like the system-trace buffer
		/// does.
		/// </summary>
		public EventId EventId => (EventId)(byte)base.SystemData.EventId;
	}
}
