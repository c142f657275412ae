/*
 * Decodes the payload of one trace event from a sequential reader into a typed slot on a
 * caller-supplied buffer. The common SystemData header is always read first; the switch on the
 * buffer's event id then picks one decoding pattern. Fixed-layout events are read as one struct.
 * Pointer-bearing events first read a pointer-size byte and either widen a 32-bit struct or read
 * the 64-bit one. Events with strings read a pointer-size byte (in some cases), then a size, then
 * fixed fields, then strings bounded by the bytes that remain. Two ids read nothing more, and any
 * id not listed throws.
 */
using System;
using JetBrains.Timeline.EventLog.Converter.Events;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.MSNT_SystemTrace.V16;
using JetBrains.Common.Util.MemoryMappedStorage;


namespace DPA.Core.DataCollector.Dal.V2.MSNT_SystemTrace.V16
{
  /// <summary>
  /// Has no fields, so all state lives in the reader passed in and the buffer being filled. One
  /// instance can serve any number of events, as long as each call gets a reader positioned at the
  /// start of an event's payload.
  /// </summary>
  public class Parser : IParser<OneEventBuffer>
  {
    /// <summary>
    /// Fills buffer.SystemData plus at most one event-specific property, and leaves every other
    /// event property on the buffer as it was. A caller reusing one buffer across events must look
    /// only at the property that matches the current EventId, because slots written for earlier
    /// events are not cleared here.
    /// </summary>
    public void ProcessEvent(IStreamContentReader contentReader, OneEventBuffer buffer)
    {
      // The header comes first in every payload, so it is read before the dispatch. Moving it
      // below the switch would make every case read from the wrong offset.
      buffer.SystemData = contentReader.ReadUnaligned<SystemData>();
      // Each case must consume exactly the fields of its own layout in stream order; reading a
      // field too few or too many shifts every later read for this event.
      switch (buffer.EventId)
      {
        // Stack walk records carry no pointer-size prefix here and are read as one fixed struct.
        case EventId.StackWalk:
          buffer.StackWalk = contentReader.ReadUnaligned<StackWalk>();
          break;
        // Pointer-bearing pattern: a one-byte pointer size comes before the record. The value 4
        // selects the 32-bit layout, which is then widened, and any other value, 8 or otherwise,
        // takes the 64-bit layout. Either way the buffer ends up holding the 64-bit type, so
        // consumers deal with one shape per event.
        case EventId.DiskIoFlushInitId9V2:
          // Declared here, len is in scope for the whole switch block but only definitely assigned
          // in this section. That is why the later sections assign len without declaring it again;
          // removing this case would make them fail to compile.
          byte len = contentReader.ReadUnaligned<byte>();
          // Only an exact 4 counts as 32-bit. A prefix of 8, or any unexpected value, reads the
          // larger 64-bit struct.
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<DiskIoFlushInitId9V2PTR32>();
            // ToPTR64 turns the 32-bit record into the 64-bit type so that the property keeps a
            // single type whatever the pointer width was.
            buffer.DiskIoFlushInitId9V2 = DiskIoFlushInitId9V2PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.DiskIoFlushInitId9V2 = contentReader.ReadUnaligned<DiskIoFlushInitId9V2>();
          }
          break;
        // Same pointer-size prefix pattern for the version 3 flush-init layout; len is reused from
        // the first prefixed case.
        case EventId.DiskIoFlushInitId10V3:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<DiskIoFlushInitId10V3PTR32>();
            buffer.DiskIoFlushInitId10V3 = DiskIoFlushInitId10V3PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.DiskIoFlushInitId10V3 = contentReader.ReadUnaligned<DiskIoFlushInitId10V3>();
          }
          break;
        // Read-init version 2: one prefix byte, then the 32-bit record widened or the 64-bit
        // record read as is.
        case EventId.DiskIoReadInitId11V2:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<DiskIoReadInitId11V2PTR32>();
            buffer.DiskIoReadInitId11V2 = DiskIoReadInitId11V2PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.DiskIoReadInitId11V2 = contentReader.ReadUnaligned<DiskIoReadInitId11V2>();
          }
          break;
        // Read-init version 3 follows the same prefix rule as version 2, with its own pair of
        // struct types.
        case EventId.DiskIoReadInitId12V3:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<DiskIoReadInitId12V3PTR32>();
            buffer.DiskIoReadInitId12V3 = DiskIoReadInitId12V3PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.DiskIoReadInitId12V3 = contentReader.ReadUnaligned<DiskIoReadInitId12V3>();
          }
          break;
        // Write-init version 2 uses the pointer-size prefix pattern with its own 32-bit and 64-bit
        // struct pair.
        case EventId.DiskIoWriteInitId13V2:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<DiskIoWriteInitId13V2PTR32>();
            buffer.DiskIoWriteInitId13V2 = DiskIoWriteInitId13V2PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.DiskIoWriteInitId13V2 = contentReader.ReadUnaligned<DiskIoWriteInitId13V2>();
          }
          break;
        // Write-init version 3 mirrors version 2; only the struct types differ.
        case EventId.DiskIoWriteInitId14V3:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<DiskIoWriteInitId14V3PTR32>();
            buffer.DiskIoWriteInitId14V3 = DiskIoWriteInitId14V3PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.DiskIoWriteInitId14V3 = contentReader.ReadUnaligned<DiskIoWriteInitId14V3>();
          }
          break;
        // Variable-length process record whose ids are pointer-sized. The braces give this section
        // its own scope, so nPointerSize and extendedDataItemsSize can be declared again in later
        // braced cases.
        case EventId.ProcessDCStartId:
          {
            // The pointer width is read before the size field, so it must be read first here as
            // well to stay aligned with the payload.
            var nPointerSize = contentReader.ReadUnaligned<byte>();

            // extendedDataItemsSize covers the fields that follow: the two ids and the image name.
            // Every string bound below is computed from it.
            var extendedDataItemsSize = contentReader.ReadSize();

            // Both ids are stored as ulong whatever their width. A 4-byte id is read as uint and
            // zero-extended, so a 32-bit id of 1234 becomes ulong 1234.
            var processId = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            var parentId = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            // The name gets whatever the two ids leave over. With a size of 30 and a 4-byte
            // pointer, the limit is 30 - 4 - 4 = 22; with an 8-byte pointer it is 30 - 8 - 8 = 14.
            var imageFileName = contentReader.ReadAnsiStringUntilNullOrEnd(extendedDataItemsSize - nPointerSize - nPointerSize);

            // A new record is built for each event, so strings from an earlier event never carry
            // over into this one.
            buffer.ProcessDCStartId50 = new ProcessDCStartId50
            {
              ProcessId = processId,
              ParentId = parentId,
              ImageFileName = imageFileName,
            };
          }
          break;
        // Version 1 has no pointer-size byte: both ids are fixed 32-bit values, followed by a
        // 32-bit exit status and the image name.
        case EventId.ProcessDCStartId51V1:
          {
            // The size is read before the fixed fields, and every string bound below is derived
            // from it.
            var extendedDataItemsSize = contentReader.ReadSize();

            var processId = contentReader.ReadUnaligned<uint>();
            var parentId = contentReader.ReadUnaligned<uint>();
            var exitStatus = contentReader.ReadUnaligned<int>();
            // The three fixed fields take 4 + 4 + 4 = 12 bytes, so with a size of 40 the name is
            // bounded by 28.
            var imageFileName = contentReader.ReadAnsiStringUntilNullOrEnd(extendedDataItemsSize - sizeof(uint) - sizeof(uint) - sizeof(int));

            buffer.ProcessDCStartId51V1 = new ProcessDCStartId51V1
            {
              ProcessId = processId,
              ParentId = parentId,
              ExitStatus = exitStatus,
              ImageFileName = imageFileName,
            };
          }
          break;
        // Version 2 adds a Unicode command line after the ANSI image name; the fixed part is the
        // same as version 1.
        case EventId.ProcessDCStartId52V2:
          {
            var extendedDataItemsSize = contentReader.ReadSize();

            var processId = contentReader.ReadUnaligned<uint>();
            var parentId = contentReader.ReadUnaligned<uint>();
            var exitStatus = contentReader.ReadUnaligned<int>();
            var imageFileName = contentReader.ReadAnsiStringUntilNullOrEnd(extendedDataItemsSize - sizeof(uint) - sizeof(uint) - sizeof(int));
            // The command line's bound also removes the image name's length plus one for its
            // terminator. With a size of 60, the name gets 60 - 12 = 48; if the name is "a.exe"
            // (length 5), the command line gets 48 - 6 = 42.
            var commandLine = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - sizeof(uint) - sizeof(uint) - sizeof(int) - (imageFileName.Length + 1));

            buffer.ProcessDCStartId52V2 = new ProcessDCStartId52V2
            {
              ProcessId = processId,
              ParentId = parentId,
              ExitStatus = exitStatus,
              ImageFileName = imageFileName,
              CommandLine = commandLine
            };
          }
          break;
        // Version 3 is read exactly as version 2, field for field; only the target type and
        // property differ.
        case EventId.ProcessDCStartId53V3:
          {
            var extendedDataItemsSize = contentReader.ReadSize();

            var processId = contentReader.ReadUnaligned<uint>();
            var parentId = contentReader.ReadUnaligned<uint>();
            var exitStatus = contentReader.ReadUnaligned<int>();
            var imageFileName = contentReader.ReadAnsiStringUntilNullOrEnd(extendedDataItemsSize - sizeof(uint) - sizeof(uint) - sizeof(int));
            // Same bound as version 2: the size minus 12 fixed bytes, minus the image name length
            // plus one.
            var commandLine = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - sizeof(uint) - sizeof(uint) - sizeof(int) - (imageFileName.Length + 1));

            buffer.ProcessDCStartId53V3 = new ProcessDCStartId53V3
            {
              ProcessId = processId,
              ParentId = parentId,
              ExitStatus = exitStatus,
              ImageFileName = imageFileName,
              CommandLine = commandLine
            };
          }
          break;
        // Version 4 also repeats the version 2 sequence: the size, two uint ids, the exit status,
        // the ANSI name and the Unicode command line.
        case EventId.ProcessDCStartId54V4:
          {
            var extendedDataItemsSize = contentReader.ReadSize();

            var processId = contentReader.ReadUnaligned<uint>();
            var parentId = contentReader.ReadUnaligned<uint>();
            var exitStatus = contentReader.ReadUnaligned<int>();
            var imageFileName = contentReader.ReadAnsiStringUntilNullOrEnd(extendedDataItemsSize - sizeof(uint) - sizeof(uint) - sizeof(int));
            // The command-line bound depends on imageFileName.Length, so the name must be read
            // before this line.
            var commandLine = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - sizeof(uint) - sizeof(uint) - sizeof(int) - (imageFileName.Length + 1));

            buffer.ProcessDCStartId54V4 = new ProcessDCStartId54V4
            {
              ProcessId = processId,
              ParentId = parentId,
              ExitStatus = exitStatus,
              ImageFileName = imageFileName,
              CommandLine = commandLine
            };
          }
          break;
        // The base process-end layout carries a pointer-size prefix, like the other prefixed
        // cases: 4 selects the 32-bit struct and ToPTR64 widens it.
        case EventId.ProcessEndId55:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<ProcessEndId55PTR32>();
            buffer.ProcessEndId55 = ProcessEndId55PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.ProcessEndId55 = contentReader.ReadUnaligned<ProcessEndId55>();
          }
          break;
        // Process-end versions 1 to 4 have no prefix and are read as fixed structs. Unlike the
        // start events, no strings are decoded for them here.
        case EventId.ProcessEndId56V1:
          buffer.ProcessEndId56V1 = contentReader.ReadUnaligned<ProcessEndId56V1>();
          break;
        case EventId.ProcessEndId57V2:
          buffer.ProcessEndId57V2 = contentReader.ReadUnaligned<ProcessEndId57V2>();
          break;
        case EventId.ProcessEndId58V3:
          buffer.ProcessEndId58V3 = contentReader.ReadUnaligned<ProcessEndId58V3>();
          break;
        case EventId.ProcessEndId59V4:
          buffer.ProcessEndId59V4 = contentReader.ReadUnaligned<ProcessEndId59V4>();
          break;
        // The base process-start layout matches the base rundown-start layout above: pointer-size
        // byte, size, two pointer-sized ids, then the image name.
        case EventId.ProcessStartId60:
          {
            var nPointerSize = contentReader.ReadUnaligned<byte>();

            var extendedDataItemsSize = contentReader.ReadSize();

            // With nPointerSize 4 each id consumes 4 bytes. Any other value reads 8 bytes, so an
            // unexpected width still reads 64-bit values.
            var processId = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            var parentId = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            // Example: size 24 with an 8-byte pointer leaves 24 - 16 = 8 for the name.
            var imageFileName = contentReader.ReadAnsiStringUntilNullOrEnd(extendedDataItemsSize - nPointerSize - nPointerSize);

            buffer.ProcessStartId60 = new ProcessStartId60
            {
              ProcessId = processId,
              ParentId = parentId,
              ImageFileName = imageFileName,
            };
          }
          break;
        // Version 1 start: two uint ids and an int exit status with no pointer-size byte, then the
        // name bounded by the size minus 12.
        case EventId.ProcessStartId61V1:
          {
            var extendedDataItemsSize = contentReader.ReadSize();

            var processId = contentReader.ReadUnaligned<uint>();
            var parentId = contentReader.ReadUnaligned<uint>();
            var exitStatus = contentReader.ReadUnaligned<int>();
            var imageFileName = contentReader.ReadAnsiStringUntilNullOrEnd(extendedDataItemsSize - sizeof(uint) - sizeof(uint) - sizeof(int));

            buffer.ProcessStartId61V1 = new ProcessStartId61V1
            {
              ProcessId = processId,
              ParentId = parentId,
              ExitStatus = exitStatus,
              ImageFileName = imageFileName,
            };
          }
          break;
        // Version 2 start adds the Unicode command line, bounded after the fixed fields and the
        // image name with its terminator are taken out.
        case EventId.ProcessStartId62V2:
          {
            var extendedDataItemsSize = contentReader.ReadSize();

            var processId = contentReader.ReadUnaligned<uint>();
            var parentId = contentReader.ReadUnaligned<uint>();
            var exitStatus = contentReader.ReadUnaligned<int>();
            var imageFileName = contentReader.ReadAnsiStringUntilNullOrEnd(extendedDataItemsSize - sizeof(uint) - sizeof(uint) - sizeof(int));
            // Example: size 50 and image name "svc.exe" (length 7) give 50 - 12 - 8 = 30 as the
            // command-line bound.
            var commandLine = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - sizeof(uint) - sizeof(uint) - sizeof(int) - (imageFileName.Length + 1));

            buffer.ProcessStartId62V2 = new ProcessStartId62V2
            {
              ProcessId = processId,
              ParentId = parentId,
              ExitStatus = exitStatus,
              ImageFileName = imageFileName,
              CommandLine = commandLine,
            };
          }
          break;
        // Version 3 start repeats the version 2 sequence and fills its own property.
        case EventId.ProcessStartId63V3:
          {
            var extendedDataItemsSize = contentReader.ReadSize();

            var processId = contentReader.ReadUnaligned<uint>();
            var parentId = contentReader.ReadUnaligned<uint>();
            var exitStatus = contentReader.ReadUnaligned<int>();
            var imageFileName = contentReader.ReadAnsiStringUntilNullOrEnd(extendedDataItemsSize - sizeof(uint) - sizeof(uint) - sizeof(int));
            var commandLine = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - sizeof(uint) - sizeof(uint) - sizeof(int) - (imageFileName.Length + 1));

            buffer.ProcessStartId63V3 = new ProcessStartId63V3
            {
              ProcessId = processId,
              ParentId = parentId,
              ExitStatus = exitStatus,
              ImageFileName = imageFileName,
              CommandLine = commandLine,
            };
          }
          break;
        // Version 4 start again follows the version 2 sequence; reordering any read here would
        // shift the strings.
        case EventId.ProcessStartId64V4:
          {
            var extendedDataItemsSize = contentReader.ReadSize();

            var processId = contentReader.ReadUnaligned<uint>();
            var parentId = contentReader.ReadUnaligned<uint>();
            var exitStatus = contentReader.ReadUnaligned<int>();
            var imageFileName = contentReader.ReadAnsiStringUntilNullOrEnd(extendedDataItemsSize - sizeof(uint) - sizeof(uint) - sizeof(int));
            var commandLine = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - sizeof(uint) - sizeof(uint) - sizeof(int) - (imageFileName.Length + 1));

            buffer.ProcessStartId64V4 = new ProcessStartId64V4
            {
              ProcessId = processId,
              ParentId = parentId,
              ExitStatus = exitStatus,
              ImageFileName = imageFileName,
              CommandLine = commandLine,
            };
          }
          break;
        // Thread rundown-start records of every version are read as single fixed structs with no
        // pointer-size prefix.
        case EventId.ThreadDCStartId65:
          buffer.ThreadDCStartId65 = contentReader.ReadUnaligned<ThreadDCStartId65>();
          break;
        case EventId.ThreadDCStartId66V1:
          buffer.ThreadDCStartId66V1 = contentReader.ReadUnaligned<ThreadDCStartId66V1>();
          break;
        case EventId.ThreadDCStartId67V2:
          buffer.ThreadDCStartId67V2 = contentReader.ReadUnaligned<ThreadDCStartId67V2>();
          break;
        case EventId.ThreadDCStartId68V3:
          buffer.ThreadDCStartId68V3 = contentReader.ReadUnaligned<ThreadDCStartId68V3>();
          break;
        case EventId.ThreadDCStartId69V4:
          buffer.ThreadDCStartId69V4 = contentReader.ReadUnaligned<ThreadDCStartId69V4>();
          break;
        // Thread-end records, all versions, are fixed structs read directly.
        case EventId.ThreadEndId70:
          buffer.ThreadEndId70 = contentReader.ReadUnaligned<ThreadEndId70>();
          break;
        case EventId.ThreadEndId71V1:
          buffer.ThreadEndId71V1 = contentReader.ReadUnaligned<ThreadEndId71V1>();
          break;
        case EventId.ThreadEndId72V2:
          buffer.ThreadEndId72V2 = contentReader.ReadUnaligned<ThreadEndId72V2>();
          break;
        case EventId.ThreadEndId73V3:
          buffer.ThreadEndId73V3 = contentReader.ReadUnaligned<ThreadEndId73V3>();
          break;
        case EventId.ThreadEndId74V4:
          buffer.ThreadEndId74V4 = contentReader.ReadUnaligned<ThreadEndId74V4>();
          break;
        // Thread-start records, all versions, are fixed structs read directly.
        case EventId.ThreadStartId75:
          buffer.ThreadStartId75 = contentReader.ReadUnaligned<ThreadStartId75>();
          break;
        case EventId.ThreadStartId76V1:
          buffer.ThreadStartId76V1 = contentReader.ReadUnaligned<ThreadStartId76V1>();
          break;
        case EventId.ThreadStartId77V2:
          buffer.ThreadStartId77V2 = contentReader.ReadUnaligned<ThreadStartId77V2>();
          break;
        case EventId.ThreadStartId78V3:
          buffer.ThreadStartId78V3 = contentReader.ReadUnaligned<ThreadStartId78V3>();
          break;
        case EventId.ThreadStartId79V4:
          buffer.ThreadStartId79V4 = contentReader.ReadUnaligned<ThreadStartId79V4>();
          break;
        // Context-switch records, versions 1 to 4, are fixed structs read in one call each.
        case EventId.ThreadCSwitchId80V1:
          buffer.ThreadCSwitchId80V1 = contentReader.ReadUnaligned<ThreadCSwitchId80V1>();
          break;
        case EventId.ThreadCSwitchId81V2:
          buffer.ThreadCSwitchId81V2 = contentReader.ReadUnaligned<ThreadCSwitchId81V2>();
          break;
        case EventId.ThreadCSwitchId82V3:
          buffer.ThreadCSwitchId82V3 = contentReader.ReadUnaligned<ThreadCSwitchId82V3>();
          break;
        case EventId.ThreadCSwitchId83V4:
          buffer.ThreadCSwitchId83V4 = contentReader.ReadUnaligned<ThreadCSwitchId83V4>();
          break;
        // The ready-thread record is only handled in its version 2 layout here.
        case EventId.ThreadReadyThreadId84V2:
          buffer.ThreadReadyThreadId84V2 = contentReader.ReadUnaligned<ThreadReadyThreadId84V2>();
          break;
        // File-name record: pointer-size byte, size, one pointer-sized file object, then a Unicode
        // name taking the rest of the size.
        case EventId.FileIoNameId15:
          {
            // The width byte decides both how many bytes the file object takes and how much is
            // subtracted from the size for the name.
            var nPointerSize = contentReader.ReadUnaligned<byte>();

            var extendedDataItemsSize = contentReader.ReadSize();

            var fileObject = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            // Only one pointer is subtracted. With size 20 and an 8-byte pointer the name bound is
            // 12; with a 4-byte pointer it is 16.
            var fileName = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - nPointerSize);

            buffer.FileIoNameId15 = new FileIoNameId15
            {
              FileObject = fileObject,
              FileName = fileName,
            };
          }
          break;
        // Version 1 of the name record is read exactly like the base version.
        case EventId.FileIoNameId16V1:
          {
            var nPointerSize = contentReader.ReadUnaligned<byte>();

            var extendedDataItemsSize = contentReader.ReadSize();

            var fileObject = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            var fileName = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - nPointerSize);

            buffer.FileIoNameId16V1 = new FileIoNameId16V1
            {
              FileObject = fileObject,
              FileName = fileName,
            };
          }
          break;
        // Version 2 of the name record uses the same one-pointer-plus-name sequence.
        case EventId.FileIoNameId17V2:
          {
            var nPointerSize = contentReader.ReadUnaligned<byte>();

            var extendedDataItemsSize = contentReader.ReadSize();

            var fileObject = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            var fileName = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - nPointerSize);

            buffer.FileIoNameId17V2 = new FileIoNameId17V2
            {
              FileObject = fileObject,
              FileName = fileName,
            };
          }
          break;
        // Version 3 of the name record uses the same sequence, with its own target type.
        case EventId.FileIoNameId18V3:
          {
            var nPointerSize = contentReader.ReadUnaligned<byte>();

            var extendedDataItemsSize = contentReader.ReadSize();

            var fileObject = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            var fileName = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - nPointerSize);

            buffer.FileIoNameId18V3 = new FileIoNameId18V3
            {
              FileObject = fileObject,
              FileName = fileName,
            };
          }
          break;
        // File-create records share the name-record layout: a pointer-sized file object followed
        // by a Unicode file name.
        case EventId.FileIoFileCreateId19V1:
          {
            var nPointerSize = contentReader.ReadUnaligned<byte>();

            var extendedDataItemsSize = contentReader.ReadSize();

            var fileObject = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            var fileName = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - nPointerSize);

            buffer.FileIoFileCreateId19V1 = new FileIoFileCreateId19V1
            {
              FileObject = fileObject,
              FileName = fileName,
            };
          }
          break;
        // Version 2 create uses the same file object plus name sequence as version 1.
        case EventId.FileIoFileCreateId20V2:
          {
            var nPointerSize = contentReader.ReadUnaligned<byte>();

            var extendedDataItemsSize = contentReader.ReadSize();

            var fileObject = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            var fileName = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - nPointerSize);

            buffer.FileIoFileCreateId20V2 = new FileIoFileCreateId20V2
            {
              FileObject = fileObject,
              FileName = fileName,
            };
          }
          break;
        // Version 3 create uses the same sequence, filling its own property.
        case EventId.FileIoFileCreateId21V3:
          {
            var nPointerSize = contentReader.ReadUnaligned<byte>();

            var extendedDataItemsSize = contentReader.ReadSize();

            var fileObject = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            var fileName = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - nPointerSize);

            buffer.FileIoFileCreateId21V3 = new FileIoFileCreateId21V3
            {
              FileObject = fileObject,
              FileName = fileName,
            };
          }
          break;
        // Cleanup records have no strings and use the pointer-size prefix pattern: the 32-bit
        // struct is widened, otherwise the 64-bit struct is read.
        case EventId.FileIoCleanupId22V2:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<FileIoCleanupId22V2PTR32>();
            buffer.FileIoCleanupId22V2 = FileIoCleanupId22V2PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.FileIoCleanupId22V2 = contentReader.ReadUnaligned<FileIoCleanupId22V2>();
          }
          break;
        // Version 3 cleanup uses the same prefix rule with its own struct pair.
        case EventId.FileIoCleanupId23V3:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<FileIoCleanupId23V3PTR32>();
            buffer.FileIoCleanupId23V3 = FileIoCleanupId23V3PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.FileIoCleanupId23V3 = contentReader.ReadUnaligned<FileIoCleanupId23V3>();
          }
          break;
        // Close records use the prefix pattern as well; len is reassigned for this event before
        // use.
        case EventId.FileIoCloseId24V2:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<FileIoCloseId24V2PTR32>();
            buffer.FileIoCloseId24V2 = FileIoCloseId24V2PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.FileIoCloseId24V2 = contentReader.ReadUnaligned<FileIoCloseId24V2>();
          }
          break;
        // Version 3 close mirrors version 2 and only swaps the struct types.
        case EventId.FileIoCloseId25V3:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<FileIoCloseId25V3PTR32>();
            buffer.FileIoCloseId25V3 = FileIoCloseId25V3PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.FileIoCloseId25V3 = contentReader.ReadUnaligned<FileIoCloseId25V3>();
          }
          break;
        // Create records hold two pointer-sized values, the request pointer and then the file
        // object, ahead of the Unicode open path.
        case EventId.FileIoCreateId26V2:
          {
            var nPointerSize = contentReader.ReadUnaligned<byte>();

            var extendedDataItemsSize = contentReader.ReadSize();

            // The request pointer comes before the file object in the payload, so these two reads
            // must stay in this order.
            var irpPtr = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            var fileObject = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            // Both pointers are subtracted. Size 40 with an 8-byte pointer leaves 40 - 16 = 24 for
            // the path; with a 4-byte pointer, 32.
            var openPath = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - nPointerSize - nPointerSize);

            buffer.FileIoCreateId26V2 = new FileIoCreateId26V2
            {
              IrpPtr = irpPtr,
              FileObject = fileObject,
              OpenPath = openPath,
            };
          }
          break;
        // Version 3 create repeats the version 2 sequence: two pointers, then the path.
        case EventId.FileIoCreateId27V3:
          {
            var nPointerSize = contentReader.ReadUnaligned<byte>();

            var extendedDataItemsSize = contentReader.ReadSize();

            var irpPtr = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            var fileObject = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            var openPath = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - nPointerSize - nPointerSize);

            buffer.FileIoCreateId27V3 = new FileIoCreateId27V3
            {
              IrpPtr = irpPtr,
              FileObject = fileObject,
              OpenPath = openPath,
            };
          }
          break;
        // Delete records use the single-pointer layout: a file object, then a Unicode file name.
        case EventId.FileIoFileDeleteId28V2:
          {
            var nPointerSize = contentReader.ReadUnaligned<byte>();

            var extendedDataItemsSize = contentReader.ReadSize();

            var fileObject = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            var fileName = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - nPointerSize);

            buffer.FileIoFileDeleteId28V2 = new FileIoFileDeleteId28V2
            {
              FileObject = fileObject,
              FileName = fileName,
            };
          }
          break;
        // Version 3 delete mirrors version 2.
        case EventId.FileIoFileDeleteId29V3:
          {
            var nPointerSize = contentReader.ReadUnaligned<byte>();

            var extendedDataItemsSize = contentReader.ReadSize();

            var fileObject = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            var fileName = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - nPointerSize);

            buffer.FileIoFileDeleteId29V3 = new FileIoFileDeleteId29V3
            {
              FileObject = fileObject,
              FileName = fileName,
            };
          }
          break;
        // Rundown records also use the single-pointer layout with a file object and name.
        case EventId.FileIoFileRundownId30V2:
          {
            var nPointerSize = contentReader.ReadUnaligned<byte>();

            var extendedDataItemsSize = contentReader.ReadSize();

            var fileObject = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            var fileName = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - nPointerSize);

            buffer.FileIoFileRundownId30V2 = new FileIoFileRundownId30V2
            {
              FileObject = fileObject,
              FileName = fileName,
            };
          }
          break;
        // Version 3 rundown is read the same way as version 2.
        case EventId.FileIoFileRundownId31V3:
          {
            var nPointerSize = contentReader.ReadUnaligned<byte>();

            var extendedDataItemsSize = contentReader.ReadSize();

            var fileObject = nPointerSize == 4 ? (ulong)contentReader.ReadUnaligned<uint>() : contentReader.ReadUnaligned<ulong>();
            var fileName = contentReader.ReadUnicodeStringUntilNullOrEnd(extendedDataItemsSize - nPointerSize);

            buffer.FileIoFileRundownId31V3 = new FileIoFileRundownId31V3
            {
              FileObject = fileObject,
              FileName = fileName,
            };
          }
          break;
        // Flush records have no strings and use the pointer-size prefix with a 32-bit to 64-bit
        // widening.
        case EventId.FileIoFlushId32V2:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<FileIoFlushId32V2PTR32>();
            buffer.FileIoFlushId32V2 = FileIoFlushId32V2PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.FileIoFlushId32V2 = contentReader.ReadUnaligned<FileIoFlushId32V2>();
          }
          break;
        // Version 3 flush uses the same prefix rule.
        case EventId.FileIoFlushId33V3:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<FileIoFlushId33V3PTR32>();
            buffer.FileIoFlushId33V3 = FileIoFlushId33V3PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.FileIoFlushId33V3 = contentReader.ReadUnaligned<FileIoFlushId33V3>();
          }
          break;
        // Operation-end records use the prefix pattern; the widened struct and the 64-bit struct
        // share one property type.
        case EventId.FileIoOperationEndId34V2:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<FileIoOperationEndId34V2PTR32>();
            buffer.FileIoOperationEndId34V2 = FileIoOperationEndId34V2PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.FileIoOperationEndId34V2 = contentReader.ReadUnaligned<FileIoOperationEndId34V2>();
          }
          break;
        // Version 3 operation-end follows version 2.
        case EventId.FileIoOperationEndId35V3:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<FileIoOperationEndId35V3PTR32>();
            buffer.FileIoOperationEndId35V3 = FileIoOperationEndId35V3PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.FileIoOperationEndId35V3 = contentReader.ReadUnaligned<FileIoOperationEndId35V3>();
          }
          break;
        // File read records use the prefix pattern, reading the 32-bit struct only when the byte
        // is exactly 4.
        case EventId.FileIoReadId36V2:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<FileIoReadId36V2PTR32>();
            buffer.FileIoReadId36V2 = FileIoReadId36V2PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.FileIoReadId36V2 = contentReader.ReadUnaligned<FileIoReadId36V2>();
          }
          break;
        // Version 3 file read mirrors version 2.
        case EventId.FileIoReadId37V3:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<FileIoReadId37V3PTR32>();
            buffer.FileIoReadId37V3 = FileIoReadId37V3PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.FileIoReadId37V3 = contentReader.ReadUnaligned<FileIoReadId37V3>();
          }
          break;
        // File write records use the same prefix pattern as file reads.
        case EventId.FileIoWriteId38V2:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<FileIoWriteId38V2PTR32>();
            buffer.FileIoWriteId38V2 = FileIoWriteId38V2PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.FileIoWriteId38V2 = contentReader.ReadUnaligned<FileIoWriteId38V2>();
          }
          break;
        // Version 3 file write mirrors version 2.
        case EventId.FileIoWriteId39V3:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<FileIoWriteId39V3PTR32>();
            buffer.FileIoWriteId39V3 = FileIoWriteId39V3PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.FileIoWriteId39V3 = contentReader.ReadUnaligned<FileIoWriteId39V3>();
          }
          break;

        // Disk read records of every version, from the base layout up, carry the pointer-size
        // prefix and are widened when it is 4.
        case EventId.DiskIoReadId1:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<DiskIoReadId1PTR32>();
            buffer.DiskIoReadId1 = DiskIoReadId1PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.DiskIoReadId1 = contentReader.ReadUnaligned<DiskIoReadId1>();
          }
          break;
        // Version 1 disk read uses the same prefix rule as the base layout.
        case EventId.DiskIoReadId2V1:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<DiskIoReadId2V1PTR32>();
            buffer.DiskIoReadId2V1 = DiskIoReadId2V1PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.DiskIoReadId2V1 = contentReader.ReadUnaligned<DiskIoReadId2V1>();
          }
          break;
        // Version 2 disk read uses the same prefix rule.
        case EventId.DiskIoReadId3V2:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<DiskIoReadId3V2PTR32>();
            buffer.DiskIoReadId3V2 = DiskIoReadId3V2PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.DiskIoReadId3V2 = contentReader.ReadUnaligned<DiskIoReadId3V2>();
          }
          break;
        // Version 3 disk read uses the same prefix rule.
        case EventId.DiskIoReadId4V3:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<DiskIoReadId4V3PTR32>();
            buffer.DiskIoReadId4V3 = DiskIoReadId4V3PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.DiskIoReadId4V3 = contentReader.ReadUnaligned<DiskIoReadId4V3>();
          }
          break;

        // Disk write records mirror disk reads: prefix byte, then the 32-bit struct widened or the
        // 64-bit struct read.
        case EventId.DiskIoWriteId5:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<DiskIoWriteId5PTR32>();
            buffer.DiskIoWriteId5 = DiskIoWriteId5PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.DiskIoWriteId5 = contentReader.ReadUnaligned<DiskIoWriteId5>();
          }
          break;
        // Version 1 disk write uses the same prefix rule.
        case EventId.DiskIoWriteId6V1:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<DiskIoWriteId6V1PTR32>();
            buffer.DiskIoWriteId6V1 = DiskIoWriteId6V1PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.DiskIoWriteId6V1 = contentReader.ReadUnaligned<DiskIoWriteId6V1>();
          }
          break;
        // Version 2 disk write uses the same prefix rule.
        case EventId.DiskIoWriteId7V2:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<DiskIoWriteId7V2PTR32>();
            buffer.DiskIoWriteId7V2 = DiskIoWriteId7V2PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.DiskIoWriteId7V2 = contentReader.ReadUnaligned<DiskIoWriteId7V2>();
          }
          break;
        // Version 3 disk write uses the same prefix rule.
        case EventId.DiskIoWriteId8V3:
          len = contentReader.ReadUnaligned<byte>();
          if (len == 4)
          {
            var ptr32Value = contentReader.ReadUnaligned<DiskIoWriteId8V3PTR32>();
            buffer.DiskIoWriteId8V3 = DiskIoWriteId8V3PTR32.ToPTR64(ptr32Value);
          }
          else
          {
            buffer.DiskIoWriteId8V3 = contentReader.ReadUnaligned<DiskIoWriteId8V3>();
          }
          break;
        // Priority and rundown-name events are accepted, but nothing beyond SystemData is read, so
        // no event-specific property is set for them.
        case EventId.ThreadPriorityId48:
          break;
        case EventId.RundownNameId49:
          break;
        // Any event id without a case here aborts the call after SystemData has already been read
        // and stored on the buffer.
        default:
          throw new ArgumentOutOfRangeException();
      }
    }
  }
}
