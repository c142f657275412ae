/*
 * Builds TSqlModelOptions from project properties and reports which property names feed those
 * options. The names come from reflecting once, in the static constructor, over the public
 * properties of TSqlModelOptions, and they are stored case-insensitively. SqlModel uses
 * IsKnownProperty to decide that a property change needs a full model reload, and uses GetOptions
 * to build the options passed to that reload. GetOptions reads each option under a property name
 * identical to the option's own name. It uses a typed getter that matches the option's type:
 * string, bool, int, short or enum.
 */
using Microsoft.SqlServer.Dac.Model;
using Rider.Sqlproj.Worker.Projects.Properties;

namespace Rider.Sqlproj.Worker.Model;

public static class SqlModelOptionsRetriever
{
  /// <summary>
  /// Holds every public property name of TSqlModelOptions, whether or not GetOptions sets it, so a
  /// change to any such name counts as known and triggers a reload.
  /// </summary>
  private static readonly HashSet<string> KnownProperties;

  static SqlModelOptionsRetriever()
  {
    // The names are compared with OrdinalIgnoreCase, so "ansinullson" and "AnsiNullsOn" both match
    // the AnsiNullsOn option.
    KnownProperties = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    // Reflection runs once per process, when the type is first used; GetProperties without
    // arguments returns only public properties.
    foreach (var propertyInfo in typeof(TSqlModelOptions).GetProperties())
      KnownProperties.Add(propertyInfo.Name);
  }

  /// <summary>
  /// For example, "collation" returns true, while a property name that TSqlModelOptions does not
  /// have returns false, so a change to it is applied as an update instead.
  /// </summary>
  public static bool IsKnownProperty(string propertyName) => KnownProperties.Contains(propertyName);

  /// <summary>
  /// Each option is assigned as a TSqlModelOptions property under its own name, so every name read
  /// here is also in KnownProperties; editing any of these project properties therefore leads
  /// SqlModel to call this again for a fresh reload. What an option receives when its property is
  /// missing or cannot be parsed depends entirely on SqlProjectProperties' getters.
  /// </summary>
  public static TSqlModelOptions GetOptions(SqlProjectProperties projectProperties)
  {
    // GetProperty supplies the string options, such as Collation, DefaultLanguage,
    // DefaultFullTextLanguage and FileStreamDirectoryName. GetBooleanProperty supplies the on/off
    // flags. GetIntProperty supplies counts, sizes and periods. GetShortProperty is used only for
    // TwoDigitYearCutoff, and GetEnumProperty<T> supplies the enum-typed settings. The two
    // TimeUnit options pair with numeric periods: ChangeTrackingRetentionUnit with
    // ChangeTrackingRetentionPeriod, and TargetRecoveryTimeUnit with TargetRecoveryTimePeriod.
    return new TSqlModelOptions
    {
      Collation = projectProperties.GetProperty("Collation"),
      AllowSnapshotIsolation = projectProperties.GetBooleanProperty("AllowSnapshotIsolation"),
      TransactionIsolationReadCommittedSnapshot = projectProperties.GetBooleanProperty("TransactionIsolationReadCommittedSnapshot"),
      MemoryOptimizedElevateToSnapshot = projectProperties.GetBooleanProperty("MemoryOptimizedElevateToSnapshot"),
      AnsiNullDefaultOn = projectProperties.GetBooleanProperty("AnsiNullDefaultOn"),
      AnsiNullsOn = projectProperties.GetBooleanProperty("AnsiNullsOn"),
      AnsiPaddingOn = projectProperties.GetBooleanProperty("AnsiPaddingOn"),
      AnsiWarningsOn = projectProperties.GetBooleanProperty("AnsiWarningsOn"),
      ArithAbortOn = projectProperties.GetBooleanProperty("ArithAbortOn"),
      AutoClose = projectProperties.GetBooleanProperty("AutoClose"),
      AutoCreateStatistics = projectProperties.GetBooleanProperty("AutoCreateStatistics"),
      AutoCreateStatisticsIncremental = projectProperties.GetBooleanProperty("AutoCreateStatisticsIncremental"),
      AutoShrink = projectProperties.GetBooleanProperty("AutoShrink"),
      AutoUpdateStatistics = projectProperties.GetBooleanProperty("AutoUpdateStatistics"),
      AutoUpdateStatisticsAsync = projectProperties.GetBooleanProperty("AutoUpdateStatisticsAsync"),
      CatalogCollation = projectProperties.GetEnumProperty<CatalogCollation>("CatalogCollation"),
      ChangeTrackingAutoCleanup = projectProperties.GetBooleanProperty("ChangeTrackingAutoCleanup"),
      ChangeTrackingEnabled = projectProperties.GetBooleanProperty("ChangeTrackingEnabled"),
      ChangeTrackingRetentionPeriod = projectProperties.GetIntProperty("ChangeTrackingRetentionPeriod"),
      ChangeTrackingRetentionUnit = projectProperties.GetEnumProperty<TimeUnit>("ChangeTrackingRetentionUnit"),
      CompatibilityLevel = projectProperties.GetIntProperty("CompatibilityLevel"),
      ConcatNullYieldsNull = projectProperties.GetBooleanProperty("ConcatNullYieldsNull"),
      Containment = projectProperties.GetEnumProperty<Containment>("Containment"),
      CursorCloseOnCommit = projectProperties.GetBooleanProperty("CursorCloseOnCommit"),
      CursorDefaultGlobalScope = projectProperties.GetBooleanProperty("CursorDefaultGlobalScope"),
      DatabaseStateOffline = projectProperties.GetBooleanProperty("DatabaseStateOffline"),
      DateCorrelationOptimizationOn = projectProperties.GetBooleanProperty("DateCorrelationOptimizationOn"),
      DefaultFullTextLanguage = projectProperties.GetProperty("DefaultFullTextLanguage"),
      DefaultLanguage = projectProperties.GetProperty("DefaultLanguage"),
      DBChainingOn = projectProperties.GetBooleanProperty("DBChainingOn"),
      DbScopedConfigLegacyCardinalityEstimation = projectProperties.GetBooleanProperty("DbScopedConfigLegacyCardinalityEstimation"),
      DbScopedConfigMaxDOP = projectProperties.GetIntProperty("DbScopedConfigMaxDOP"),
      DbScopedConfigParameterSniffing = projectProperties.GetBooleanProperty("DbScopedConfigParameterSniffing"),
      DbScopedConfigQueryOptimizerHotfixes = projectProperties.GetBooleanProperty("DbScopedConfigQueryOptimizerHotfixes"),
      FileStreamDirectoryName = projectProperties.GetProperty("FileStreamDirectoryName"),
      FullTextEnabled = projectProperties.GetBooleanProperty("FullTextEnabled"),
      HonorBrokerPriority = projectProperties.GetBooleanProperty("HonorBrokerPriority"),
      NestedTriggersOn = projectProperties.GetBooleanProperty("NestedTriggersOn"),
      NonTransactedFileStreamAccess = projectProperties.GetEnumProperty<NonTransactedFileStreamAccess>("NonTransactedFileStreamAccess"),
      NumericRoundAbortOn = projectProperties.GetBooleanProperty("NumericRoundAbortOn"),
      PageVerifyMode = projectProperties.GetEnumProperty<PageVerifyMode>("PageVerifyMode"),
      ParameterizationOption = projectProperties.GetEnumProperty<ParameterizationOption>("ParameterizationOption"),
      QueryStoreCaptureMode = projectProperties.GetEnumProperty<QueryStoreCaptureMode>("QueryStoreCaptureMode"),
      QueryStoreDesiredState = projectProperties.GetEnumProperty<QueryStoreDesiredState>("QueryStoreDesiredState"),
      QueryStoreFlushInterval = projectProperties.GetIntProperty("QueryStoreFlushInterval"),
      QueryStoreIntervalLength = projectProperties.GetIntProperty("QueryStoreIntervalLength"),
      QueryStoreMaxStorageSize = projectProperties.GetIntProperty("QueryStoreMaxStorageSize"),
      QueryStoreMaxPlansPerQuery = projectProperties.GetIntProperty("QueryStoreMaxPlansPerQuery"),
      QueryStoreStaleQueryThreshold = projectProperties.GetIntProperty("QueryStoreStaleQueryThreshold"),
      QuotedIdentifierOn = projectProperties.GetBooleanProperty("QuotedIdentifierOn"),
      ReadOnly = projectProperties.GetBooleanProperty("ReadOnly"),
      RecoveryMode = projectProperties.GetEnumProperty<RecoveryMode>("RecoveryMode"),
      DelayedDurabilityMode = projectProperties.GetEnumProperty<DelayedDurabilityMode>("DelayedDurabilityMode"),
      RecursiveTriggersOn = projectProperties.GetBooleanProperty("RecursiveTriggersOn"),
      ServiceBrokerOption = projectProperties.GetEnumProperty<ServiceBrokerOption>("ServiceBrokerOption"),
      SupplementalLoggingOn = projectProperties.GetBooleanProperty("SupplementalLoggingOn"),
      TargetRecoveryTimePeriod = projectProperties.GetIntProperty("TargetRecoveryTimePeriod"),
      TargetRecoveryTimeUnit = projectProperties.GetEnumProperty<TimeUnit>("TargetRecoveryTimeUnit"),
      TornPageProtectionOn = projectProperties.GetBooleanProperty("TornPageProtectionOn"),
      TransformNoiseWords = projectProperties.GetBooleanProperty("TransformNoiseWords"),
      Trustworthy = projectProperties.GetBooleanProperty("Trustworthy"),
      TwoDigitYearCutoff = projectProperties.GetShortProperty("TwoDigitYearCutoff"),
      VardecimalStorageFormatOn = projectProperties.GetBooleanProperty("VardecimalStorageFormatOn"),
      UserAccessOption = projectProperties.GetEnumProperty<UserAccessOption>("UserAccessOption"),
      WithEncryption = projectProperties.GetBooleanProperty("WithEncryption"),
      DataRetentionEnabled = projectProperties.GetBooleanProperty("DataRetentionEnabled"),
    };
  }
}
