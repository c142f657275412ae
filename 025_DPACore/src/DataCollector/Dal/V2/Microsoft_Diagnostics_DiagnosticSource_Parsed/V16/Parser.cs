/*
 * Decodes one DiagnosticSource-derived event record from a content stream into a caller-supplied
 * OneEventBuffer. ProcessEvent first reads the fixed SystemData header, then switches on
 * buffer.EventId to decode the matching payload into the one buffer field for that event kind.
 * Stack-walk events are a single fixed struct; every other kind is a byte-size prefix followed by
 * one to three null-terminated UTF-16 strings packed back to back. Only the field for the current
 * event is written and the others are left untouched, so callers must choose which field to read
 * by EventId. Ids without a case throw.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Diagnostics_DiagnosticSource_Parsed.V16;
using JetBrains.Common.Util.MemoryMappedStorage;

namespace DPA.Core.DataCollector.Dal.V2.Microsoft_Diagnostics_DiagnosticSource_Parsed.V16
{
  /// <summary>
  /// Has no fields, so all per-event state lives in the passed buffer and in the reader's position;
  /// one instance can decode any number of records in sequence.
  /// </summary>
  public class Parser : IParser<OneEventBuffer>
  {
    /// <summary>
    /// Consumes exactly one record from contentReader, advancing it past the header and payload,
    /// and overwrites buffer.SystemData plus one payload field. The reader must sit at the start of
    /// a record: a shifted start would decode the wrong bytes as the header and so pick the wrong
    /// case, or the default one.
    /// </summary>
    public void ProcessEvent(IStreamContentReader contentReader, OneEventBuffer buffer)
    {
      // The header must be read before the switch because buffer.EventId is read from the buffer
      // on the next line, and the shape of the payload that follows in the stream depends on the
      // event kind. ReadUnaligned lets the header start at any byte offset in the stream.
      buffer.SystemData = contentReader.ReadUnaligned<JetBrains.Timeline.EventLog.Converter.Events.SystemData>();
      EventId eventId = buffer.EventId;
      switch (eventId)
      {
        case EventId.StackWalk:
          // Stack walks have no size prefix: the whole payload is one fixed-layout struct read in
          // a single call.
          buffer.StackWalk = contentReader.ReadUnaligned<JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.StackWalk>();
          break;
        case EventId.DpaSqlConnectionOpenedId28:
          {
            // The size prefix covers the whole payload, not just the connection id as the variable
            // name suggests; each later string is bounded by what is left of it.
            int connectionIdStringSizeInBytes = contentReader.ReadSize();
            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes);
            // The first string used (Length + 1) * 2 bytes: two per UTF-16 char plus a two-byte
            // terminator. Example: with size 100 and connectionId "c1" (2 chars), 6 bytes are
            // used, so connectionString is offered at most 94.
            string connectionString = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes - (connectionId.Length + 1) * 2);
            // Only this event's field is assigned; the buffer's other payload fields keep whatever
            // values they held before.
            buffer.DpaSqlConnectionOpenedId28 = new DpaSqlConnectionOpenedId28() {ConnectionId = connectionId, ConnectionString = connectionString };
            break;
          }
        case EventId.EfCoreSqlConnectionErrorId5V1:
          {
            // Single-string payload: the whole prefixed size is offered to the one read, so no
            // offset arithmetic is needed.
            int connectionIdStringSizeInBytes = contentReader.ReadSize();

            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes);

            buffer.EfCoreSqlConnectionErrorId5V1 = new EfCoreSqlConnectionErrorId5V1() {ConnectionId = connectionId};
            break;
          }
        case EventId.EfCoreSqlCommandExecutingId6V1:
          {
            int commandIdStringSizeInBytes = contentReader.ReadSize();

            // Three strings share one size prefix; byteOffset adds up what each read consumed so
            // that each next read is offered only the remaining bytes.
            int byteOffset = 0;
            string commandId = contentReader.ReadUnicodeStringUntilNullOrEnd(commandIdStringSizeInBytes - byteOffset);
            byteOffset += (commandId.Length + 1) * 2;

            // Example: size 60 and commandId "7" (1 char) leave byteOffset at 4, so commandText is
            // offered 56 bytes; if it is "select 1" (8 chars), byteOffset becomes 22 and
            // connectionId is offered 38.
            string commandText = contentReader.ReadUnicodeStringUntilNullOrEnd(commandIdStringSizeInBytes - byteOffset);
            byteOffset += (commandText.Length + 1) * 2;

            // The order commandId, commandText, connectionId follows the stream layout; swapping
            // these reads would put the bytes into the wrong properties.
            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(commandIdStringSizeInBytes - byteOffset);
            byteOffset += (connectionId.Length + 1) * 2;

            buffer.EfCoreSqlCommandExecutingId6V1 = new EfCoreSqlCommandExecutingId6V1() {CommandId = commandId, CommandText = commandText, ConnectionId = connectionId};
            break;
          }
        case EventId.EfCoreSqlCommandExecutedId7:
          {
            int commandIdStringSizeInBytes = contentReader.ReadSize();

            string commandId = contentReader.ReadUnicodeStringUntilNullOrEnd(commandIdStringSizeInBytes);
            // Duration is kept as the raw string from the stream; no numeric parsing happens here.
            string duration = contentReader.ReadUnicodeStringUntilNullOrEnd(commandIdStringSizeInBytes - (commandId.Length + 1) * 2);

            buffer.EfCoreSqlCommandExecutedId7 = new EfCoreSqlCommandExecutedId7()
            {
              CommandId = commandId,
              Duration = duration
            };
            break;
          }
        case EventId.EfCoreSqlCommandErrorId8V1:
          {
            int commandIdStringSizeInBytes = contentReader.ReadSize();

            // The error event carries only the command id, so the full size is offered to this one
            // read.
            string commandId = contentReader.ReadUnicodeStringUntilNullOrEnd(commandIdStringSizeInBytes);
            buffer.EfCoreSqlCommandErrorId8V1 = new EfCoreSqlCommandErrorId8V1() {CommandId = commandId};
            break;
          }
        case EventId.EfCoreSqlCommandDataReaderDisposingId9:
          {
            int commandIdStringSizeInBytes = contentReader.ReadSize();

            string commandId = contentReader.ReadUnicodeStringUntilNullOrEnd(commandIdStringSizeInBytes);
            // ReadCount also stays the raw string; like Duration, nothing here converts it to a
            // number.
            string readCount = contentReader.ReadUnicodeStringUntilNullOrEnd(commandIdStringSizeInBytes - (commandId.Length + 1) * 2);

            buffer.EfCoreSqlCommandDataReaderDisposingId9 = new EfCoreSqlCommandDataReaderDisposingId9()
            {
              CommandId = commandId,
              ReadCount = readCount,
            };
            break;
          }
        case EventId.SqlClientSqlConnectionOpeningId10V1:
          {
            int clientConnectionIdStringSizeInBytes = contentReader.ReadSize();

            string clientConnectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(clientConnectionIdStringSizeInBytes);
            // Same two-string layout as the connection-opened events: the client connection id's
            // bytes are subtracted before the connection string is read.
            string connectionString = contentReader.ReadUnicodeStringUntilNullOrEnd(clientConnectionIdStringSizeInBytes - (clientConnectionId.Length + 1) * 2);

            buffer.SqlClientSqlConnectionOpeningId10V1 = new SqlClientSqlConnectionOpeningId10V1()
            {
              ClientConnectionId = clientConnectionId,
              ConnectionString = connectionString
            };
            break;
          }
        case EventId.SqlClientSqlConnectionOpenedId11:
          {
            int connectionIdStringSizeInBytes = contentReader.ReadSize();
            // Layout matches DpaSqlConnectionOpenedId28; only the target field on the buffer
            // differs.
            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes);
            string connectionString = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes - (connectionId.Length + 1) * 2);
            buffer.SqlClientSqlConnectionOpenedId11 = new SqlClientSqlConnectionOpenedId11() {ConnectionId = connectionId, ConnectionString = connectionString };
            break;
          }
        case EventId.SqlClientSqlConnectionOpenErrorId12V1:
          {
            // The open-error, close-error, closing and closed connection events all carry only the
            // connection id as a single string.
            int connectionIdStringSizeInBytes = contentReader.ReadSize();

            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes);

            buffer.SqlClientSqlConnectionOpenErrorId12V1 = new SqlClientSqlConnectionOpenErrorId12V1() {ConnectionId = connectionId};
            break;
          }
        case EventId.SqlClientSqlConnectionCloseErrorId13V1:
          {
            int connectionIdStringSizeInBytes = contentReader.ReadSize();

            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes);

            buffer.SqlClientSqlConnectionCloseErrorId13V1 = new SqlClientSqlConnectionCloseErrorId13V1() {ConnectionId = connectionId};
            break;
          }
        case EventId.SqlClientSqlConnectionClosingId14V1:
          {
            int connectionIdStringSizeInBytes = contentReader.ReadSize();

            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes);

            buffer.SqlClientSqlConnectionClosingId14V1 = new SqlClientSqlConnectionClosingId14V1() {ConnectionId = connectionId};
            break;
          }
        // Case order has no effect on matching, because each case tests one distinct id; this one
        // sits among the SqlClient cases but decodes the same way.
        case EventId.DpaSqlConnectionClosedId29:
          {
            int connectionIdStringSizeInBytes = contentReader.ReadSize();

            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes);

            buffer.DpaSqlConnectionClosedId29 = new DpaSqlConnectionClosedId29() {ConnectionId = connectionId};
            break;
          }
        case EventId.SqlClientSqlConnectionClosedId15:
          {
            int connectionIdStringSizeInBytes = contentReader.ReadSize();

            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes);

            buffer.SqlClientSqlConnectionClosedId15 = new SqlClientSqlConnectionClosedId15() {ConnectionId = connectionId};
            break;
          }
        case EventId.SqlClientSqlCommandExecutingId16V1:
          {
            int operationIdStringSizeInBytes = contentReader.ReadSize();

            int byteOffset = 0;
            // Same three-string offset walk as EfCoreSqlCommandExecutingId6V1, with the operation
            // id in first position.
            string operationId = contentReader.ReadUnicodeStringUntilNullOrEnd(operationIdStringSizeInBytes - byteOffset);
            byteOffset += (operationId.Length + 1) * 2;

            string commandText = contentReader.ReadUnicodeStringUntilNullOrEnd(operationIdStringSizeInBytes - byteOffset);
            byteOffset += (commandText.Length + 1) * 2;

            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(operationIdStringSizeInBytes - byteOffset);
            byteOffset += (connectionId.Length + 1) * 2;

            buffer.SqlClientSqlCommandExecutingId16V1 = new SqlClientSqlCommandExecutingId16V1()
            {
              OperationId = operationId,
              CommandText = commandText,
              ConnectionId = connectionId,
            };
            break;
          }
        case EventId.SqlClientSqlCommandExecutedId17:
          {
            int operationIdStringSizeInBytes = contentReader.ReadSize();

            // The SqlClient executed event carries only the operation id, unlike the EF Core
            // executed event, which also carries a duration.
            string operationId = contentReader.ReadUnicodeStringUntilNullOrEnd(operationIdStringSizeInBytes);

            buffer.SqlClientSqlCommandExecutedId17 = new SqlClientSqlCommandExecutedId17() {OperationId = operationId};
            break;
          }
        case EventId.SqlClientSqlCommandErrorId18V1:
          {
            int operationIdStringSizeInBytes = contentReader.ReadSize();

            // The command-error event likewise reads just the operation id.
            string operationId = contentReader.ReadUnicodeStringUntilNullOrEnd(operationIdStringSizeInBytes);

            buffer.SqlClientSqlCommandErrorId18V1 = new SqlClientSqlCommandErrorId18V1() {OperationId = operationId};
            break;
          }
        case EventId.MicrosoftSqlClientSqlConnectionOpenedId19:
          {
            int connectionIdStringSizeInBytes = contentReader.ReadSize();
            // Id then connection string, decoded as for the other connection-opened events.
            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes);
            string connectionString = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes - (connectionId.Length + 1) * 2);
            buffer.MicrosoftSqlClientSqlConnectionOpenedId19 = new MicrosoftSqlClientSqlConnectionOpenedId19() {ConnectionId = connectionId, ConnectionString = connectionString };
            break;
          }
        case EventId.MicrosoftSqlClientSqlCommandExecutingId20V1:
          {
            int operationIdStringSizeInBytes = contentReader.ReadSize();

            int byteOffset = 0;
            // Mirrors the SqlClientSqlCommandExecutingId16V1 layout field for field: operation id,
            // command text, connection id.
            string operationId = contentReader.ReadUnicodeStringUntilNullOrEnd(operationIdStringSizeInBytes - byteOffset);
            byteOffset += (operationId.Length + 1) * 2;

            string commandText = contentReader.ReadUnicodeStringUntilNullOrEnd(operationIdStringSizeInBytes - byteOffset);
            byteOffset += (commandText.Length + 1) * 2;

            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(operationIdStringSizeInBytes - byteOffset);
            byteOffset += (connectionId.Length + 1) * 2;

            buffer.MicrosoftSqlClientSqlCommandExecutingId20V1 = new MicrosoftSqlClientSqlCommandExecutingId20V1()
            {
              OperationId = operationId,
              CommandText = commandText,
              ConnectionId = connectionId,
            };
            break;
          }
        case EventId.MicrosoftSqlClientSqlCommandExecutedId21:
          {
            int operationIdStringSizeInBytes = contentReader.ReadSize();

            // One string only: the operation id of the executed command.
            string operationId = contentReader.ReadUnicodeStringUntilNullOrEnd(operationIdStringSizeInBytes);

            buffer.MicrosoftSqlClientSqlCommandExecutedId21 = new MicrosoftSqlClientSqlCommandExecutedId21() {OperationId = operationId};
            break;
          }
        case EventId.AspNetCoreAfterControllerActionMethodId33:
          {
            int traceIdentifierStringSizeInBytes = contentReader.ReadSize();

            int byteOffset = 0;
            // Three strings follow: trace identifier, module version id and metadata token, all
            // kept as text; none is converted to a Guid or an integer here.
            string traceIdentifier = contentReader.ReadUnicodeStringUntilNullOrEnd(traceIdentifierStringSizeInBytes - byteOffset);
            byteOffset += (traceIdentifier.Length + 1) * 2;

            string moduleVersionId = contentReader.ReadUnicodeStringUntilNullOrEnd(traceIdentifierStringSizeInBytes - byteOffset);
            byteOffset += (moduleVersionId.Length + 1) * 2;

            // Example: with size 200, a 10-char traceIdentifier uses 22 bytes and a 36-char
            // moduleVersionId uses 74, so metadataToken is offered 200 - 96 = 104 bytes.
            string metadataToken = contentReader.ReadUnicodeStringUntilNullOrEnd(traceIdentifierStringSizeInBytes - byteOffset);
            byteOffset += (metadataToken.Length + 1) * 2;

            buffer.AspNetCoreAfterControllerActionMethodId33 = new AspNetCoreAfterControllerActionMethodId33()
            {
              TraceIdentifier = traceIdentifier,
              ModuleVersionId = moduleVersionId,
              MetadataToken = metadataToken,
            };
            break;
          }
        case EventId.AspNetCoreBeforeControllerActionMethodId34:
          {
            int traceIdentifierStringSizeInBytes = contentReader.ReadSize();

            // The matching "before" event carries only the trace identifier.
            string traceIdentifier = contentReader.ReadUnicodeStringUntilNullOrEnd(traceIdentifierStringSizeInBytes);

            buffer.AspNetCoreBeforeControllerActionMethodId34 = new AspNetCoreBeforeControllerActionMethodId34() {TraceIdentifier = traceIdentifier};
            break;
          }
        case EventId.DpaSqlCommandExecutingId30:
          {
            int commandIdStringSizeInBytes = contentReader.ReadSize();

            string commandId = contentReader.ReadUnicodeStringUntilNullOrEnd(commandIdStringSizeInBytes);
            // Unlike the EF Core and SqlClient executing events, this one has two strings, the
            // command id and the text, with no connection id.
            string commandText = contentReader.ReadUnicodeStringUntilNullOrEnd(commandIdStringSizeInBytes - (commandId.Length + 1) * 2);

            buffer.DpaSqlCommandExecutingId30 = new DpaSqlCommandExecutingId30() {CommandId = commandId, CommandText = commandText };
            break;
          }
        case EventId.AspNetCoreAfterHandlerMethodId35:
          {
            int traceIdentifierStringSizeInBytes = contentReader.ReadSize();

            int byteOffset = 0;
            // Same three-string layout and offset walk as the controller-action "after" event.
            string traceIdentifier = contentReader.ReadUnicodeStringUntilNullOrEnd(traceIdentifierStringSizeInBytes - byteOffset);
            byteOffset += (traceIdentifier.Length + 1) * 2;

            string moduleVersionId = contentReader.ReadUnicodeStringUntilNullOrEnd(traceIdentifierStringSizeInBytes - byteOffset);
            byteOffset += (moduleVersionId.Length + 1) * 2;

            string metadataToken = contentReader.ReadUnicodeStringUntilNullOrEnd(traceIdentifierStringSizeInBytes - byteOffset);
            byteOffset += (metadataToken.Length + 1) * 2;

            buffer.AspNetCoreAfterHandlerMethodId35 = new AspNetCoreAfterHandlerMethodId35()
            {
              TraceIdentifier = traceIdentifier,
              ModuleVersionId = moduleVersionId,
              MetadataToken = metadataToken,
            };
            break;
          }
        case EventId.AspNetCoreBeforeHandlerMethodId36:
          {
            int traceIdentifierStringSizeInBytes = contentReader.ReadSize();

            // Single string: the trace identifier.
            string traceIdentifier = contentReader.ReadUnicodeStringUntilNullOrEnd(traceIdentifierStringSizeInBytes);

            buffer.AspNetCoreBeforeHandlerMethodId36 = new AspNetCoreBeforeHandlerMethodId36() {TraceIdentifier = traceIdentifier};
            break;
          }
        case EventId.AspNetCoreAfterViewComponentId37:
          {
            int traceIdentifierStringSizeInBytes = contentReader.ReadSize();

            int byteOffset = 0;
            // The view-component "after" event reuses the three-string layout: trace identifier,
            // module version id, metadata token.
            string traceIdentifier = contentReader.ReadUnicodeStringUntilNullOrEnd(traceIdentifierStringSizeInBytes - byteOffset);
            byteOffset += (traceIdentifier.Length + 1) * 2;

            string moduleVersionId = contentReader.ReadUnicodeStringUntilNullOrEnd(traceIdentifierStringSizeInBytes - byteOffset);
            byteOffset += (moduleVersionId.Length + 1) * 2;

            string metadataToken = contentReader.ReadUnicodeStringUntilNullOrEnd(traceIdentifierStringSizeInBytes - byteOffset);
            byteOffset += (metadataToken.Length + 1) * 2;

            buffer.AspNetCoreAfterViewComponentId37 = new AspNetCoreAfterViewComponentId37()
            {
              TraceIdentifier = traceIdentifier,
              ModuleVersionId = moduleVersionId,
              MetadataToken = metadataToken,
            };
            break;
          }
        case EventId.AspNetCoreBeforeViewComponentId38:
          {
            int traceIdentifierStringSizeInBytes = contentReader.ReadSize();

            // Only the trace identifier is read for the "before" view-component event.
            string traceIdentifier = contentReader.ReadUnicodeStringUntilNullOrEnd(traceIdentifierStringSizeInBytes);

            buffer.AspNetCoreBeforeViewComponentId38 = new AspNetCoreBeforeViewComponentId38() {TraceIdentifier = traceIdentifier};
            break;
          }
        case EventId.MicrosoftSqlClientSqlConnectionOpeningId22V1:
          {
            int clientConnectionIdStringSizeInBytes = contentReader.ReadSize();

            // Same id-then-connection-string layout as SqlClientSqlConnectionOpeningId10V1.
            string clientConnectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(clientConnectionIdStringSizeInBytes);
            string connectionString = contentReader.ReadUnicodeStringUntilNullOrEnd(clientConnectionIdStringSizeInBytes - (clientConnectionId.Length + 1) * 2);

            buffer.MicrosoftSqlClientSqlConnectionOpeningId22V1 = new MicrosoftSqlClientSqlConnectionOpeningId22V1()
            {
              ClientConnectionId = clientConnectionId,
              ConnectionString = connectionString
            };
            break;
          }
        case EventId.MicrosoftSqlClientSqlConnectionOpenErrorId23V1:
          {
            int connectionIdStringSizeInBytes = contentReader.ReadSize();

            // Open-error, close-error, closing and closed events in this group each read one
            // connection id string.
            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes);

            buffer.MicrosoftSqlClientSqlConnectionOpenErrorId23V1 = new MicrosoftSqlClientSqlConnectionOpenErrorId23V1() {ConnectionId = connectionId};
            break;
          }
        case EventId.MicrosoftSqlClientSqlConnectionCloseErrorId24V1:
          {
            int connectionIdStringSizeInBytes = contentReader.ReadSize();

            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes);

            buffer.MicrosoftSqlClientSqlConnectionCloseErrorId24V1 = new MicrosoftSqlClientSqlConnectionCloseErrorId24V1() {ConnectionId = connectionId};
            break;
          }
        case EventId.MicrosoftSqlClientSqlConnectionClosingId25V1:
          {
            int connectionIdStringSizeInBytes = contentReader.ReadSize();

            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes);

            buffer.MicrosoftSqlClientSqlConnectionClosingId25V1 = new MicrosoftSqlClientSqlConnectionClosingId25V1() {ConnectionId = connectionId};
            break;
          }
        case EventId.MicrosoftSqlClientSqlConnectionClosedId26:
          {
            int connectionIdStringSizeInBytes = contentReader.ReadSize();

            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes);

            buffer.MicrosoftSqlClientSqlConnectionClosedId26 = new MicrosoftSqlClientSqlConnectionClosedId26() {ConnectionId = connectionId};
            break;
          }
        case EventId.MicrosoftSqlClientSqlCommandErrorId27V1:
          {
            int operationIdStringSizeInBytes = contentReader.ReadSize();

            // The command-error event carries only the operation id.
            string operationId = contentReader.ReadUnicodeStringUntilNullOrEnd(operationIdStringSizeInBytes);

            buffer.MicrosoftSqlClientSqlCommandErrorId27V1 = new MicrosoftSqlClientSqlCommandErrorId27V1() {OperationId = operationId};
            break;
          }
        case EventId.DpaSqlCommandExecutedId31:
          {
            int commandIdStringSizeInBytes = contentReader.ReadSize();

            // Same layout as EfCoreSqlCommandExecutedId7: command id, then duration kept as text.
            string commandId = contentReader.ReadUnicodeStringUntilNullOrEnd(commandIdStringSizeInBytes);
            string duration = contentReader.ReadUnicodeStringUntilNullOrEnd(commandIdStringSizeInBytes - (commandId.Length + 1) * 2);

            buffer.DpaSqlCommandExecutedId31 = new DpaSqlCommandExecutedId31()
            {
              CommandId = commandId,
              Duration = duration
            };
            break;
          }
        case EventId.DpaSqlCommandDataReaderDisposingId32:
          {
            int commandIdStringSizeInBytes = contentReader.ReadSize();

            // Same layout as EfCoreSqlCommandDataReaderDisposingId9: command id, then read count
            // kept as text.
            string commandId = contentReader.ReadUnicodeStringUntilNullOrEnd(commandIdStringSizeInBytes);
            string readCount = contentReader.ReadUnicodeStringUntilNullOrEnd(commandIdStringSizeInBytes - (commandId.Length + 1) * 2);

            buffer.DpaSqlCommandDataReaderDisposingId32 = new DpaSqlCommandDataReaderDisposingId32()
            {
              CommandId = commandId,
              ReadCount = readCount,
            };
            break;
          }
        case EventId.EfCoreSqlConnectionOpeningId1V1:
          {
            int connectionIdStringSizeInBytes = contentReader.ReadSize();

            // The EF Core opening and opened events carry the id plus the connection string; the
            // closing and closed events below carry only the id.
            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes);
            string connectionString = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes - (connectionId.Length + 1) * 2);

            buffer.EfCoreSqlConnectionOpeningId1V1 = new EfCoreSqlConnectionOpeningId1V1() {ConnectionId = connectionId, ConnectionString = connectionString };
            break;
          }
        case EventId.EfCoreSqlConnectionOpenedId2:
          {
            int connectionIdStringSizeInBytes = contentReader.ReadSize();
            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes);
            string connectionString = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes - (connectionId.Length + 1) * 2);
            buffer.EfCoreSqlConnectionOpenedId2 = new EfCoreSqlConnectionOpenedId2() {ConnectionId = connectionId, ConnectionString = connectionString };
            break;
          }
        case EventId.EfCoreSqlConnectionClosingId3V1:
          {
            int connectionIdStringSizeInBytes = contentReader.ReadSize();

            // Closing event: a single connection id string fills the whole prefixed size.
            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes);

            buffer.EfCoreSqlConnectionClosingId3V1 = new EfCoreSqlConnectionClosingId3V1() {ConnectionId = connectionId};
            break;
          }
        case EventId.EfCoreSqlConnectionClosedId4:
          {
            int connectionIdStringSizeInBytes = contentReader.ReadSize();

            string connectionId = contentReader.ReadUnicodeStringUntilNullOrEnd(connectionIdStringSizeInBytes);

            buffer.EfCoreSqlConnectionClosedId4 = new EfCoreSqlConnectionClosedId4() {ConnectionId = connectionId};
            break;
          }
        default:
          // Any event id with no case above throws here after the header has been read, so the
          // record's payload is left unread and the exception propagates to the caller of
          // ProcessEvent.
          throw new ArgumentOutOfRangeException();
      }
    }
  }
}
