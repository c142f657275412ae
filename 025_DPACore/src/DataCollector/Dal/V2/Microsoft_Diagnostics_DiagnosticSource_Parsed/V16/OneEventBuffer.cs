/*
 * Holds one event from a diagnostic-source event stream. The class extends BufferBase with one
 * public field for each payload type this stream version defines, and exposes the event's
 * identifier next to them. The EventId property reads the raw identifier from the base class's
 * SystemData and turns it into the EventId enum.
 */
using JetBrains.Diagnostics;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Diagnostics_DiagnosticSource_Parsed.V16;

#pragma warning disable 169

namespace DPA.Core.DataCollector.Dal.V2.Microsoft_Diagnostics_DiagnosticSource_Parsed.V16
{
  /// <summary>
  /// SystemData, which EventId reads, comes from BufferBase; this type adds only the payload fields
  /// and the narrowed identifier.
  /// </summary>
  public class OneEventBuffer : BufferBase
  {
    /// <summary>
    /// The fields are public and writable, so any code holding the buffer can read or replace a
    /// payload directly. The numeric suffixes in their names do not follow the field order; for
    /// example, the suffix 28 comes before 5.
    /// </summary>
    public DpaSqlConnectionOpenedId28 DpaSqlConnectionOpenedId28;
    public EfCoreSqlConnectionErrorId5V1 EfCoreSqlConnectionErrorId5V1;
    public EfCoreSqlCommandExecutingId6V1 EfCoreSqlCommandExecutingId6V1;
    public EfCoreSqlCommandExecutedId7 EfCoreSqlCommandExecutedId7;
    public EfCoreSqlCommandErrorId8V1 EfCoreSqlCommandErrorId8V1;
    public EfCoreSqlCommandDataReaderDisposingId9 EfCoreSqlCommandDataReaderDisposingId9;
    public SqlClientSqlConnectionOpeningId10V1 SqlClientSqlConnectionOpeningId10V1;
    public SqlClientSqlConnectionOpenedId11 SqlClientSqlConnectionOpenedId11;
    public SqlClientSqlConnectionOpenErrorId12V1 SqlClientSqlConnectionOpenErrorId12V1;
    public SqlClientSqlConnectionCloseErrorId13V1 SqlClientSqlConnectionCloseErrorId13V1;
    public SqlClientSqlConnectionClosingId14V1 SqlClientSqlConnectionClosingId14V1;
    public DpaSqlConnectionClosedId29 DpaSqlConnectionClosedId29;
    public SqlClientSqlConnectionClosedId15 SqlClientSqlConnectionClosedId15;
    public SqlClientSqlCommandExecutingId16V1 SqlClientSqlCommandExecutingId16V1;
    public SqlClientSqlCommandExecutedId17 SqlClientSqlCommandExecutedId17;
    public SqlClientSqlCommandErrorId18V1 SqlClientSqlCommandErrorId18V1;
    public MicrosoftSqlClientSqlConnectionOpenedId19 MicrosoftSqlClientSqlConnectionOpenedId19;
    public MicrosoftSqlClientSqlCommandExecutingId20V1 MicrosoftSqlClientSqlCommandExecutingId20V1;
    public MicrosoftSqlClientSqlCommandExecutedId21 MicrosoftSqlClientSqlCommandExecutedId21;
    public AspNetCoreAfterControllerActionMethodId33 AspNetCoreAfterControllerActionMethodId33;
    public AspNetCoreBeforeControllerActionMethodId34 AspNetCoreBeforeControllerActionMethodId34;
    public DpaSqlCommandExecutingId30 DpaSqlCommandExecutingId30;
    public AspNetCoreAfterHandlerMethodId35 AspNetCoreAfterHandlerMethodId35;
    public AspNetCoreBeforeHandlerMethodId36 AspNetCoreBeforeHandlerMethodId36;
    public AspNetCoreAfterViewComponentId37 AspNetCoreAfterViewComponentId37;
    public AspNetCoreBeforeViewComponentId38 AspNetCoreBeforeViewComponentId38;
    public MicrosoftSqlClientSqlConnectionOpeningId22V1 MicrosoftSqlClientSqlConnectionOpeningId22V1;
    public MicrosoftSqlClientSqlConnectionOpenErrorId23V1 MicrosoftSqlClientSqlConnectionOpenErrorId23V1;
    public MicrosoftSqlClientSqlConnectionCloseErrorId24V1 MicrosoftSqlClientSqlConnectionCloseErrorId24V1;
    public MicrosoftSqlClientSqlConnectionClosingId25V1 MicrosoftSqlClientSqlConnectionClosingId25V1;
    public MicrosoftSqlClientSqlConnectionClosedId26 MicrosoftSqlClientSqlConnectionClosedId26;
    public MicrosoftSqlClientSqlCommandErrorId27V1 MicrosoftSqlClientSqlCommandErrorId27V1;
    public DpaSqlCommandExecutedId31 DpaSqlCommandExecutedId31;
    public DpaSqlCommandDataReaderDisposingId32 DpaSqlCommandDataReaderDisposingId32;
    public EfCoreSqlConnectionOpeningId1V1 EfCoreSqlConnectionOpeningId1V1;
    public EfCoreSqlConnectionOpenedId2 EfCoreSqlConnectionOpenedId2;
    public EfCoreSqlConnectionClosingId3V1 EfCoreSqlConnectionClosingId3V1;
    public EfCoreSqlConnectionClosedId4 EfCoreSqlConnectionClosedId4;

    /// <summary>
    /// The value goes through byte before the enum cast. If SystemData.EventId is wider than a
    /// byte, the default unchecked conversion keeps only its low 8 bits; for example, 261 becomes
    /// 5. Because the property is declared new, it hides the base member only when accessed through
    /// a OneEventBuffer reference; a BufferBase reference still reaches the base member.
    /// </summary>
    public new EventId EventId { get { return (EventId)(byte)SystemData.EventId; } }
  }
}
