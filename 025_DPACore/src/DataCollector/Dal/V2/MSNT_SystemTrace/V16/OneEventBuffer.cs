/*
 * Holds one decoded system-trace event at a time. The shared header lives in the inherited
 * SystemData, and each event layout gets its own public field, named after its type. The parsers
 * shown for the other providers read the header, switch on EventId and assign only the matching
 * field, and this buffer has the same shape. Nothing in this class clears the other fields, so
 * after reuse they can still hold values from earlier events. Read only the field that EventId
 * selects.
 */
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.MSNT_SystemTrace.V16;

namespace DPA.Core.DataCollector.Dal.V2.MSNT_SystemTrace.V16
{
	public class OneEventBuffer : BufferBase
	{
		/// <summary>
		/// Each versioned layout of an event (no suffix, or V1 to V4) has a separate field, so
		/// filling one version never overwrites another version's value.
		/// </summary>
		public DiskIoFlushInitId9V2 DiskIoFlushInitId9V2;

		public DiskIoFlushInitId10V3 DiskIoFlushInitId10V3;

		public DiskIoReadInitId11V2 DiskIoReadInitId11V2;

		public DiskIoReadInitId12V3 DiskIoReadInitId12V3;

		public DiskIoWriteInitId13V2 DiskIoWriteInitId13V2;

		public DiskIoWriteInitId14V3 DiskIoWriteInitId14V3;

		public ProcessDCStartId50 ProcessDCStartId50;

		public ProcessDCStartId51V1 ProcessDCStartId51V1;

		public ProcessDCStartId52V2 ProcessDCStartId52V2;

		public ProcessDCStartId53V3 ProcessDCStartId53V3;

		public ProcessDCStartId54V4 ProcessDCStartId54V4;

		public ProcessEndId55 ProcessEndId55;

		public ProcessEndId56V1 ProcessEndId56V1;

		public ProcessEndId57V2 ProcessEndId57V2;

		public ProcessEndId58V3 ProcessEndId58V3;

		public ProcessEndId59V4 ProcessEndId59V4;

		public ProcessStartId60 ProcessStartId60;

		public ProcessStartId61V1 ProcessStartId61V1;

		public ProcessStartId62V2 ProcessStartId62V2;

		public ProcessStartId63V3 ProcessStartId63V3;

		public ProcessStartId64V4 ProcessStartId64V4;

		public ThreadDCStartId65 ThreadDCStartId65;

		public ThreadDCStartId66V1 ThreadDCStartId66V1;

		public ThreadDCStartId67V2 ThreadDCStartId67V2;

		public ThreadDCStartId68V3 ThreadDCStartId68V3;

		public ThreadDCStartId69V4 ThreadDCStartId69V4;

		public ThreadEndId70 ThreadEndId70;

		public ThreadEndId71V1 ThreadEndId71V1;

		public ThreadEndId72V2 ThreadEndId72V2;

		public ThreadEndId73V3 ThreadEndId73V3;

		public ThreadEndId74V4 ThreadEndId74V4;

		public ThreadStartId75 ThreadStartId75;

		public ThreadStartId76V1 ThreadStartId76V1;

		public ThreadStartId77V2 ThreadStartId77V2;

		public ThreadStartId78V3 ThreadStartId78V3;

		public ThreadStartId79V4 ThreadStartId79V4;

		/// <summary>
		/// The context-switch events start at V1 and the ready-thread event exists only as V2, so
		/// neither has an unversioned field here.
		/// </summary>
		public ThreadCSwitchId80V1 ThreadCSwitchId80V1;

		public ThreadCSwitchId81V2 ThreadCSwitchId81V2;

		public ThreadCSwitchId82V3 ThreadCSwitchId82V3;

		public ThreadCSwitchId83V4 ThreadCSwitchId83V4;

		public ThreadReadyThreadId84V2 ThreadReadyThreadId84V2;

		/// <summary>
		/// FileIo name events start from an unversioned layout, while the other FileIo events start
		/// at V1 or V2, each with a V3 successor.
		/// </summary>
		public FileIoNameId15 FileIoNameId15;

		public FileIoNameId16V1 FileIoNameId16V1;

		public FileIoNameId17V2 FileIoNameId17V2;

		public FileIoNameId18V3 FileIoNameId18V3;

		public FileIoFileCreateId19V1 FileIoFileCreateId19V1;

		public FileIoFileCreateId20V2 FileIoFileCreateId20V2;

		public FileIoFileCreateId21V3 FileIoFileCreateId21V3;

		public FileIoCleanupId22V2 FileIoCleanupId22V2;

		public FileIoCleanupId23V3 FileIoCleanupId23V3;

		public FileIoCloseId24V2 FileIoCloseId24V2;

		public FileIoCloseId25V3 FileIoCloseId25V3;

		public FileIoCreateId26V2 FileIoCreateId26V2;

		public FileIoCreateId27V3 FileIoCreateId27V3;

		public FileIoFileDeleteId28V2 FileIoFileDeleteId28V2;

		public FileIoFileDeleteId29V3 FileIoFileDeleteId29V3;

		public FileIoFileRundownId30V2 FileIoFileRundownId30V2;

		public FileIoFileRundownId31V3 FileIoFileRundownId31V3;

		public FileIoFlushId32V2 FileIoFlushId32V2;

		public FileIoFlushId33V3 FileIoFlushId33V3;

		public FileIoOperationEndId34V2 FileIoOperationEndId34V2;

		public FileIoOperationEndId35V3 FileIoOperationEndId35V3;

		public FileIoReadId36V2 FileIoReadId36V2;

		public FileIoReadId37V3 FileIoReadId37V3;

		public FileIoWriteId38V2 FileIoWriteId38V2;

		public FileIoWriteId39V3 FileIoWriteId39V3;

		public DiskIoReadId1 DiskIoReadId1;

		public DiskIoReadId2V1 DiskIoReadId2V1;

		public DiskIoReadId3V2 DiskIoReadId3V2;

		public DiskIoReadId4V3 DiskIoReadId4V3;

		public DiskIoWriteId5 DiskIoWriteId5;

		public DiskIoWriteId6V1 DiskIoWriteId6V1;

		public DiskIoWriteId7V2 DiskIoWriteId7V2;

		public DiskIoWriteId8V3 DiskIoWriteId8V3;

		/// <summary>
		/// The header's event id is cut to its low eight bits before the enum cast, so ids are
		/// expected to fit in 0 to 255; a value of 0x10A would become 0x0A. The result is only
		/// meaningful once SystemData has been read for the current event.
		/// </summary>
		public EventId EventId => (EventId)(byte)base.SystemData.EventId;
	}
}
