/*
 * Groups string keys into four nested classes, Project, Deployment, Catalog and Other, so a caller
 * writes a path such as SqlProjProperties.Deployment.IgnoreComments rather than a bare string.
 * Nothing here runs: the outer and nested classes hold only const fields and no instance members,
 * so they act purely as namespaces, and an instance created with new would be empty. Const values
 * are copied into each compiled caller, so a changed value reaches a caller only after that caller
 * is rebuilt. Most values equal their constant's name, but several differ, and some strings appear
 * in more than one group, so a string alone does not always tell which group or constant it came
 * from.
 */
namespace Rider.SqlProj.Shared;

public class SqlProjProperties
{

  /// <summary>
  /// Project-level keys. Four of these strings are also used elsewhere: SqlPublishProfilePath also
  /// appears in Deployment, and IsVisible, IsModelAware and GenerateSqlClrDdl also appear in
  /// SqlProjMetadata. A dictionary keyed by these strings therefore holds a single entry for each
  /// pair, whichever class was used to write it.
  /// </summary>
  public class Project
  {
    public const string ProjectVersion = "ProjectVersion";
    /// <summary>
    /// PreviousProjectVersion and ProjectVersion are separate keys, and neither value is a prefix
    /// of the other. Reading one never returns the other's value.
    /// </summary>
    public const string PreviousProjectVersion = "PreviousProjectVersion";
    public const string DSP = "DSP";
    public const string DacApplicationName = "DacApplicationName";
    public const string DacVersion = "DacVersion";
    public const string DacDescription = "DacDescription";
    public const string DacFile = "DacFile";
    public const string SqlTargetPath = "SqlTargetPath";
    public const string TargetPath = "TargetPath";
    public const string DefaultPublishProfile = "DefaultPublishProfile";
    /// <summary>
    /// This is the same string as Deployment.SqlPublishProfilePath, so both constants name one key.
    /// Editing only one of the two values would quietly split them into different keys.
    /// </summary>
    public const string SqlPublishProfilePath = "SqlPublishProfilePath";
    public const string ValidateCasingOnIdentifiers = "ValidateCasingOnIdentifiers";
    public const string ModelCollation = "ModelCollation";
    public const string TargetLanguage = "TargetLanguage";
    /// <summary>
    /// The three PostConversion keys differ only in their final words. A misspelling here can land
    /// on a different, existing key instead of failing.
    /// </summary>
    public const string PostConversionRemoveFromScc = "PostConversionRemoveFromScc";
    public const string PostConversionAddToScc = "PostConversionAddToScc";
    public const string PostConversionCheckOutFromScc = "PostConversionCheckOutFromScc";
    public const string DefaultSchema = "DefaultSchema";
    public const string DefaultUser = "DefaultUser";
    public const string DefaultLogin = "DefaultLogin";
    /// <summary>
    /// SqlTargetName and SqlTargetPath share the "SqlTarget" prefix, and TargetPath and TargetExt
    /// share "Target". Any prefix-based matching on these names picks up more than one key.
    /// </summary>
    public const string SqlTargetName = "SqlTargetName";
    public const string IncludeSchemaNameInFileName = "IncludeSchemaNameInFileName";
    public const string PreserveHeaderComments = "PreserveHeaderComments";
    public const string SqlServerVerification = "SqlServerVerification";
    public const string GenerateDac = "GenerateDac";
    public const string GenerateDatabaseFile = "GenerateDatabaseFile";
    public const string GenerateCreateScript = "GenerateCreateScript";
    public const string ShowScriptAfterDeployment = "ShowScriptAfterDeployment";
    public const string ExecuteDeploymentScript = "ExecuteDeploymentScript";
    public const string GeneratedFilesIntermediatePath = "GeneratedFilesIntermediatePath";
    public const string PreBuildEvent = "PreBuildEvent";
    public const string PostBuildEvent = "PostBuildEvent";
    public const string RootNamespace = "RootNamespace";
    public const string RunPostBuildEvent = "RunPostBuildEvent";
    public const string DefaultFileStructure = "DefaultFileStructure";
    public const string CopyToOutputDirectory = "CopyToOutputDirectory";
    public const string OutputPath = "OutputPath";
    public const string SuppressTSqlWarnings = "SuppressTSqlWarnings";
    public const string TreatTSqlWarningsAsErrors = "TreatTSqlWarningsAsErrors";
    public const string TargetExt = "TargetExt";
    /// <summary>
    /// The value is "StartAction", without the "Debug" that the constant's name carries. Searches
    /// of project text must look for the value.
    /// </summary>
    public const string DebugStartAction = "StartAction";
    /// <summary>
    /// ExternalStartProgramWorkingDirectory and ExternalStartProgramArguments both begin with the
    /// value of ExternalStartProgram. A StartsWith match on "ExternalStartProgram" therefore hits
    /// all three keys.
    /// </summary>
    public const string ExternalStartProgramWorkingDirectory = "ExternalStartProgramWorkingDirectory";
    public const string ExternalStartProgramArguments = "ExternalStartProgramArguments";
    public const string ExternalStartProgram = "ExternalStartProgram";
    /// <summary>
    /// StartupScript is a prefix of StartupScriptList, so the same prefix caution applies to this
    /// pair.
    /// </summary>
    public const string StartupScript = "StartupScript";
    public const string StartupScriptList = "StartupScriptList";
    public const string DeployScriptFileName = "DeployScriptFileName";
    public const string TargetConnectionString = "TargetConnectionString";
    /// <summary>
    /// TargetDatabase here and Deployment.TargetDatabaseName are different strings, so they are two
    /// separate keys.
    /// </summary>
    public const string TargetDatabase = "TargetDatabase";
    /// <summary>
    /// DeployToScript and DeployToDatabase are independent keys; no code here links them.
    /// </summary>
    public const string DeployToScript = "DeployToScript";
    public const string DeployToDatabase = "DeployToDatabase";
    public const string RefreshServerExplorerAfterDeployment = "RefreshServerExplorerAfterDeployment";
    public const string CreateProjectFromDatabaseCompleted = "CreateProjectFromDatabaseCompleted";
    /// <summary>
    /// AssemblyName, AssemblyOwner and PermissionSet do not match SqlProjMetadata's
    /// SqlAssemblyName, SqlOwnerName and SqlPermissionSet. The two classes cannot be swapped for
    /// these keys, although they can be for the three keys that follow.
    /// </summary>
    public const string AssemblyName = "AssemblyName";
    public const string AssemblyOwner = "AssemblyOwner";
    public const string PermissionSet = "PermissionSet";
    /// <summary>
    /// IsVisible, IsModelAware and GenerateSqlClrDdl hold exactly the same strings as their
    /// SqlProjMetadata counterparts.
    /// </summary>
    public const string IsVisible = "IsVisible";
    public const string IsModelAware = "IsModelAware";
    public const string GenerateSqlClrDdl = "GenerateSqlClrDdl";
  }

  /// <summary>
  /// Deployment keys. After a few single settings come Ignore, DoNotDrop and Exclude families that
  /// are told apart by prefix. The Ignore keys sit in more than one place and are not in one
  /// contiguous block. Only AllowIncompatibleDeployment has a value that differs from its
  /// constant's name. Consts have no initialization order, so the position of a key in this list
  /// has no effect.
  /// </summary>
  public class Deployment
  {
    /// <summary>
    /// ScriptDatabaseOptions shares the "Script" prefix with the Script keys further down but is
    /// kept apart from them.
    /// </summary>
    public const string ScriptDatabaseOptions = "ScriptDatabaseOptions";
    /// <summary>
    /// Same string as Project.SqlPublishProfilePath; see the note there.
    /// </summary>
    public const string SqlPublishProfilePath = "SqlPublishProfilePath";
    public const string CreateNewDatabase = "CreateNewDatabase";
    /// <summary>
    /// DropObjectsNotInSource is a different string from each of the narrower Drop...NotInSource
    /// keys listed later, so each of those is a key in its own right.
    /// </summary>
    public const string DropObjectsNotInSource = "DropObjectsNotInSource";
    public const string BlockOnPossibleDataLoss = "BlockOnPossibleDataLoss";
    public const string BlockWhenDriftDetected = "BlockWhenDriftDetected";
    public const string NoAlterStatementsToChangeCLRTypes = "NoAlterStatementsToChangeCLRTypes";
    public const string BackupDatabaseBeforeChanges = "BackupDatabaseBeforeChanges";
    public const string DeployDatabaseInSingleUserMode = "DeployDatabaseInSingleUserMode";
    public const string AllowExistingModelErrors = "AllowExistingModelErrors";
    /// <summary>
    /// The value reads "AllowIncompatiblePlatform", not the constant's name. It is the only
    /// Deployment value that differs from its constant's name, so project text must be searched for
    /// the value.
    /// </summary>
    public const string AllowIncompatibleDeployment = "AllowIncompatiblePlatform";
    /// <summary>
    /// These two keys differ only in "Library" versus "Language", which makes them easy to confuse.
    /// </summary>
    public const string AllowExternalLibraryPaths = "AllowExternalLibraryPaths";
    public const string AllowExternalLanguagePaths = "AllowExternalLanguagePaths";
    public const string CommentOutSetVarDeclarations = "CommentOutSetVarDeclarations";
    public const string DisableAndReenableDdlTriggers = "DisableAndReenableDdlTriggers";
    public const string DisableIndexesForDataPhase = "DisableIndexesForDataPhase";
    public const string DisableParallelismForEnablingIndexes = "DisableParallelismForEnablingIndexes";
    public const string DoNotAlterChangeDataCaptureObjects = "DoNotAlterChangeDataCaptureObjects";
    public const string DoNotAlterReplicatedObjects = "DoNotAlterReplicatedObjects";
    /// <summary>
    /// These three Drop...NotInSource keys continue the pattern of DropObjectsNotInSource. More
    /// keys of this form follow after VerifyDeployment.
    /// </summary>
    public const string DropConstraintsNotInSource = "DropConstraintsNotInSource";
    public const string DropDmlTriggersNotInSource = "DropDmlTriggersNotInSource";
    public const string DropIndexesNotInSource = "DropIndexesNotInSource";
    public const string GenerateSmartDefaults = "GenerateSmartDefaults";
    public const string HashObjectNamesInLogs = "HashObjectNamesInLogs";
    /// <summary>
    /// This is the main run of Ignore keys. IgnoreFileAndLogFilePath, IgnoreFileSize,
    /// IgnoreFullTextCatalogFilePath and three more Ignore keys near the end of the class sit
    /// outside it, so a list of Ignore options cannot be built from this run alone.
    /// </summary>
    public const string IgnoreAnsiNulls = "IgnoreAnsiNulls";
    public const string IgnoreAuthorizer = "IgnoreAuthorizer";
    public const string IgnoreColumnCollation = "IgnoreColumnCollation";
    public const string IgnoreColumnOrder = "IgnoreColumnOrder";
    public const string IgnoreComments = "IgnoreComments";
    public const string IgnoreCryptographicProviderFilePath = "IgnoreCryptographicProviderFilePath";
    public const string IgnoreDdlTriggerOrder = "IgnoreDdlTriggerOrder";
    public const string IgnoreDdlTriggerState = "IgnoreDdlTriggerState";
    public const string IgnoreDefaultSchema = "IgnoreDefaultSchema";
    public const string IgnoreDmlTriggerOrder = "IgnoreDmlTriggerOrder";
    public const string IgnoreDmlTriggerState = "IgnoreDmlTriggerState";
    public const string IgnoreExtendedProperties = "IgnoreExtendedProperties";
    public const string IgnoreFilegroupPlacement = "IgnoreFilegroupPlacement";
    public const string IgnoreFillFactor = "IgnoreFillFactor";
    public const string IgnoreIdentitySeed = "IgnoreIdentitySeed";
    public const string IgnoreIncrement = "IgnoreIncrement";
    public const string IgnoreIndexOptions = "IgnoreIndexOptions";
    public const string IgnoreIndexPadding = "IgnoreIndexPadding";
    public const string IgnoreKeywordCasing = "IgnoreKeywordCasing";
    public const string IgnoreLockHintsOnIndexes = "IgnoreLockHintsOnIndexes";
    public const string IgnoreLoginSids = "IgnoreLoginSids";
    public const string IgnoreNotForReplication = "IgnoreNotForReplication";
    /// <summary>
    /// IgnoreObjectPlacementOnPartitionScheme and IgnorePartitionSchemes are different keys.
    /// Neither value is a prefix of the other, but both mention partition schemes.
    /// </summary>
    public const string IgnoreObjectPlacementOnPartitionScheme = "IgnoreObjectPlacementOnPartitionScheme";
    public const string IgnorePartitionSchemes = "IgnorePartitionSchemes";
    public const string IgnoreTablePartitionOptions = "IgnoreTablePartitionOptions";
    public const string IgnorePermissions = "IgnorePermissions";
    public const string IgnoreQuotedIdentifiers = "IgnoreQuotedIdentifiers";
    public const string IgnoreRoleMembership = "IgnoreRoleMembership";
    public const string IgnoreRouteLifetime = "IgnoreRouteLifetime";
    public const string IgnoreSemicolonBetweenStatements = "IgnoreSemicolonBetweenStatements";
    public const string IgnoreTableOptions = "IgnoreTableOptions";
    public const string IgnoreUserSettingsObjects = "IgnoreUserSettingsObjects";
    public const string IgnoreWhitespace = "IgnoreWhitespace";
    public const string IgnoreWithNocheckOnCheckConstraints = "IgnoreWithNocheckOnCheckConstraints";
    public const string IgnoreWithNocheckOnForeignKeys = "IgnoreWithNocheckOnForeignKeys";
    /// <summary>
    /// This key sits among the Ignore keys but has no Ignore prefix, so selecting Ignore options by
    /// prefix leaves it out.
    /// </summary>
    public const string AllowUnsafeRowLevelSecurityDataMovement = "AllowUnsafeRowLevelSecurityDataMovement";
    public const string IncludeTransactionalScripts = "IncludeTransactionalScripts";
    public const string IsAlwaysEncryptedParameterizationEnabled = "IsAlwaysEncryptedParameterizationEnabled";
    /// <summary>
    /// The Script keys stand together here. ScriptDatabaseCollation and ScriptDatabaseCompatibility
    /// both begin with "ScriptDatabase", as does ScriptDatabaseOptions at the top of the class.
    /// </summary>
    public const string ScriptDatabaseCollation = "ScriptDatabaseCollation";
    public const string ScriptDatabaseCompatibility = "ScriptDatabaseCompatibility";
    public const string ScriptDeployStateChecks = "ScriptDeployStateChecks";
    public const string ScriptFileSize = "ScriptFileSize";
    public const string ScriptNewConstraintValidation = "ScriptNewConstraintValidation";
    public const string ScriptRefreshModule = "ScriptRefreshModule";
    public const string TreatVerificationErrorsAsWarnings = "TreatVerificationErrorsAsWarnings";
    public const string UnmodifiableObjectWarnings = "UnmodifiableObjectWarnings";
    public const string VerifyDeployment = "VerifyDeployment";
    /// <summary>
    /// These Drop...NotInSource keys continue the group listed earlier. DropRoleMembersNotInSource
    /// says "Members", while DoNotDropRoleMembership and ExcludeRoleMembership say "Membership", so
    /// pairing keys across families by object name needs a special case here.
    /// </summary>
    public const string DropExtendedPropertiesNotInSource = "DropExtendedPropertiesNotInSource";
    public const string DropPermissionsNotInSource = "DropPermissionsNotInSource";
    public const string DropRoleMembersNotInSource = "DropRoleMembersNotInSource";
    public const string DropStatisticsNotInSource = "DropStatisticsNotInSource";
    /// <summary>
    /// These are Ignore keys that lie outside the main Ignore run.
    /// </summary>
    public const string IgnoreFileAndLogFilePath = "IgnoreFileAndLogFilePath";
    public const string IgnoreFileSize = "IgnoreFileSize";
    public const string IgnoreFullTextCatalogFilePath = "IgnoreFullTextCatalogFilePath";
    public const string IncludeCompositeObjects = "IncludeCompositeObjects";
    public const string PopulateFilesOnFileGroups = "PopulateFilesOnFileGroups";
    public const string DoNotEvaluateSqlCmdVariables = "DoNotEvaluateSqlCmdVariables";
    public const string RebuildIndexesOfflineForDataPhase = "RebuildIndexesOfflineForDataPhase";
    public const string RegisterDataTierApplication = "RegisterDataTierApplication";
    public const string RestoreSequenceCurrentValue = "RestoreSequenceCurrentValue";
    /// <summary>
    /// SourceSqlCmdVariablesFile and TargetSqlCmdVariablesFile differ only in their first word.
    /// </summary>
    public const string SourceSqlCmdVariablesFile = "SourceSqlCmdVariablesFile";
    public const string TargetDatabaseName = "TargetDatabaseName";
    public const string TargetSqlCmdVariablesFile = "TargetSqlCmdVariablesFile";
    public const string AllowDropBlockingAssemblies = "AllowDropBlockingAssemblies";
    /// <summary>
    /// These two values share the text up to "Contributor" and then differ, so neither is a prefix
    /// of the other.
    /// </summary>
    public const string AdditionalDeploymentContributors = "AdditionalDeploymentContributors";
    public const string AdditionalDeploymentContributorArguments = "AdditionalDeploymentContributorArguments";
    public const string RunDeploymentPlanExecutors = "RunDeploymentPlanExecutors";
    public const string PreserveIdentityLastValues = "PreserveIdentityLastValues";
    public const string CompareUsingTargetCollation = "CompareUsingTargetCollation";
    public const string VerifyCollationCompatibility = "VerifyCollationCompatibility";
    /// <summary>
    /// The DoNotDrop run holds one key per object type. The Exclude run below lists the same types
    /// in the same order, except DatabaseWorkloadGroups and WorkloadClassifiers, which have Ignore
    /// keys instead. Swapping the prefix works for every other type, for example DoNotDropViews
    /// becomes ExcludeViews.
    /// </summary>
    public const string DoNotDropAggregates = "DoNotDropAggregates";
    public const string DoNotDropApplicationRoles = "DoNotDropApplicationRoles";
    public const string DoNotDropAssemblies = "DoNotDropAssemblies";
    public const string DoNotDropAsymmetricKeys = "DoNotDropAsymmetricKeys";
    public const string DoNotDropAudits = "DoNotDropAudits";
    public const string DoNotDropBrokerPriorities = "DoNotDropBrokerPriorities";
    public const string DoNotDropCertificates = "DoNotDropCertificates";
    public const string DoNotDropClrUserDefinedTypes = "DoNotDropClrUserDefinedTypes";
    public const string DoNotDropColumnEncryptionKeys = "DoNotDropColumnEncryptionKeys";
    public const string DoNotDropColumnMasterKeys = "DoNotDropColumnMasterKeys";
    public const string DoNotDropContracts = "DoNotDropContracts";
    public const string DoNotDropCredentials = "DoNotDropCredentials";
    /// <summary>
    /// DatabaseScopedCredentials comes before CryptographicProviders, which is not alphabetical.
    /// The Exclude run uses the same order.
    /// </summary>
    public const string DoNotDropDatabaseScopedCredentials = "DoNotDropDatabaseScopedCredentials";
    public const string DoNotDropCryptographicProviders = "DoNotDropCryptographicProviders";
    public const string DoNotDropDatabaseAuditSpecifications = "DoNotDropDatabaseAuditSpecifications";
    public const string DoNotDropDatabaseRoles = "DoNotDropDatabaseRoles";
    public const string DoNotDropDatabaseTriggers = "DoNotDropDatabaseTriggers";
    /// <summary>
    /// These two types have no Exclude key. Their counterparts are IgnoreDatabaseWorkloadGroups and
    /// IgnoreWorkloadClassifiers, just after this run.
    /// </summary>
    public const string DoNotDropDatabaseWorkloadGroups = "DoNotDropDatabaseWorkloadGroups";
    public const string DoNotDropWorkloadClassifiers = "DoNotDropWorkloadClassifiers";
    public const string DoNotDropDefaults = "DoNotDropDefaults";
    public const string DoNotDropEndpoints = "DoNotDropEndpoints";
    public const string DoNotDropErrorMessages = "DoNotDropErrorMessages";
    public const string DoNotDropEventNotifications = "DoNotDropEventNotifications";
    public const string DoNotDropEventSessions = "DoNotDropEventSessions";
    public const string DoNotDropExtendedProperties = "DoNotDropExtendedProperties";
    public const string DoNotDropExternalDataSources = "DoNotDropExternalDataSources";
    public const string DoNotDropExternalFileFormats = "DoNotDropExternalFileFormats";
    public const string DoNotDropExternalLanguages = "DoNotDropExternalLanguages";
    public const string DoNotDropExternalLibraries = "DoNotDropExternalLibraries";
    public const string DoNotDropExternalStreamingJobs = "DoNotDropExternalStreamingJobs";
    public const string DoNotDropExternalTables = "DoNotDropExternalTables";
    public const string DoNotDropExternalStreams = "DoNotDropExternalStreams";
    public const string DoNotDropFilegroups = "DoNotDropFilegroups";
    public const string DoNotDropFiles = "DoNotDropFiles";
    public const string DoNotDropFileTables = "DoNotDropFileTables";
    public const string DoNotDropFullTextCatalogs = "DoNotDropFullTextCatalogs";
    public const string DoNotDropFullTextStoplists = "DoNotDropFullTextStoplists";
    public const string DoNotDropTableValuedFunctions = "DoNotDropTableValuedFunctions";
    public const string DoNotDropLinkedServerLogins = "DoNotDropLinkedServerLogins";
    public const string DoNotDropLinkedServers = "DoNotDropLinkedServers";
    public const string DoNotDropLogins = "DoNotDropLogins";
    public const string DoNotDropMessageTypes = "DoNotDropMessageTypes";
    public const string DoNotDropPartitionFunctions = "DoNotDropPartitionFunctions";
    public const string DoNotDropPartitionSchemes = "DoNotDropPartitionSchemes";
    /// <summary>
    /// Permissions is named by four keys: DoNotDropPermissions, DropPermissionsNotInSource,
    /// IgnorePermissions and ExcludePermissions. Each is its own string.
    /// </summary>
    public const string DoNotDropPermissions = "DoNotDropPermissions";
    public const string DoNotDropQueues = "DoNotDropQueues";
    public const string DoNotDropRemoteServiceBindings = "DoNotDropRemoteServiceBindings";
    public const string DoNotDropRoleMembership = "DoNotDropRoleMembership";
    public const string DoNotDropRoutes = "DoNotDropRoutes";
    public const string DoNotDropRules = "DoNotDropRules";
    public const string DoNotDropScalarValuedFunctions = "DoNotDropScalarValuedFunctions";
    public const string DoNotDropSearchPropertyLists = "DoNotDropSearchPropertyLists";
    public const string DoNotDropSecurityPolicies = "DoNotDropSecurityPolicies";
    public const string DoNotDropSequences = "DoNotDropSequences";
    public const string DoNotDropServerAuditSpecifications = "DoNotDropServerAuditSpecifications";
    public const string DoNotDropServerRoleMembership = "DoNotDropServerRoleMembership";
    public const string DoNotDropServerRoles = "DoNotDropServerRoles";
    public const string DoNotDropServerTriggers = "DoNotDropServerTriggers";
    public const string DoNotDropServices = "DoNotDropServices";
    public const string DoNotDropSignatures = "DoNotDropSignatures";
    public const string DoNotDropStoredProcedures = "DoNotDropStoredProcedures";
    public const string DoNotDropSymmetricKeys = "DoNotDropSymmetricKeys";
    public const string DoNotDropSynonyms = "DoNotDropSynonyms";
    public const string DoNotDropTables = "DoNotDropTables";
    public const string DoNotDropUserDefinedDataTypes = "DoNotDropUserDefinedDataTypes";
    public const string DoNotDropUserDefinedTableTypes = "DoNotDropUserDefinedTableTypes";
    public const string DoNotDropUsers = "DoNotDropUsers";
    public const string DoNotDropViews = "DoNotDropViews";
    public const string DoNotDropXmlSchemaCollections = "DoNotDropXmlSchemaCollections";
    /// <summary>
    /// These three Ignore keys come after the DoNotDrop run and outside the main Ignore run. The
    /// last two take the place of the Exclude keys that the two workload types lack.
    /// </summary>
    public const string IgnoreIndexesStatisticsOnEnclaveEnabledColumns = "IgnoreIndexesStatisticsOnEnclaveEnabledColumns";
    public const string IgnoreDatabaseWorkloadGroups = "IgnoreDatabaseWorkloadGroups";
    public const string IgnoreWorkloadClassifiers = "IgnoreWorkloadClassifiers";
    /// <summary>
    /// The Exclude run mirrors the DoNotDrop run above type for type and in the same order, without
    /// DatabaseWorkloadGroups and WorkloadClassifiers. Adding a type to one run without the other
    /// breaks that one-to-one pairing.
    /// </summary>
    public const string ExcludeAggregates = "ExcludeAggregates";
    public const string ExcludeApplicationRoles = "ExcludeApplicationRoles";
    public const string ExcludeAssemblies = "ExcludeAssemblies";
    public const string ExcludeAsymmetricKeys = "ExcludeAsymmetricKeys";
    public const string ExcludeAudits = "ExcludeAudits";
    public const string ExcludeBrokerPriorities = "ExcludeBrokerPriorities";
    public const string ExcludeCertificates = "ExcludeCertificates";
    public const string ExcludeClrUserDefinedTypes = "ExcludeClrUserDefinedTypes";
    public const string ExcludeColumnEncryptionKeys = "ExcludeColumnEncryptionKeys";
    public const string ExcludeColumnMasterKeys = "ExcludeColumnMasterKeys";
    public const string ExcludeContracts = "ExcludeContracts";
    public const string ExcludeCredentials = "ExcludeCredentials";
    public const string ExcludeDatabaseScopedCredentials = "ExcludeDatabaseScopedCredentials";
    public const string ExcludeCryptographicProviders = "ExcludeCryptographicProviders";
    public const string ExcludeDatabaseAuditSpecifications = "ExcludeDatabaseAuditSpecifications";
    public const string ExcludeDatabaseRoles = "ExcludeDatabaseRoles";
    public const string ExcludeDatabaseTriggers = "ExcludeDatabaseTriggers";
    public const string ExcludeDefaults = "ExcludeDefaults";
    public const string ExcludeEndpoints = "ExcludeEndpoints";
    public const string ExcludeErrorMessages = "ExcludeErrorMessages";
    public const string ExcludeEventNotifications = "ExcludeEventNotifications";
    public const string ExcludeEventSessions = "ExcludeEventSessions";
    public const string ExcludeExtendedProperties = "ExcludeExtendedProperties";
    public const string ExcludeExternalDataSources = "ExcludeExternalDataSources";
    public const string ExcludeExternalFileFormats = "ExcludeExternalFileFormats";
    public const string ExcludeExternalLanguages = "ExcludeExternalLanguages";
    public const string ExcludeExternalLibraries = "ExcludeExternalLibraries";
    public const string ExcludeExternalStreamingJobs = "ExcludeExternalStreamingJobs";
    public const string ExcludeExternalTables = "ExcludeExternalTables";
    public const string ExcludeExternalStreams = "ExcludeExternalStreams";
    public const string ExcludeFilegroups = "ExcludeFilegroups";
    public const string ExcludeFiles = "ExcludeFiles";
    public const string ExcludeFileTables = "ExcludeFileTables";
    public const string ExcludeFullTextCatalogs = "ExcludeFullTextCatalogs";
    public const string ExcludeFullTextStoplists = "ExcludeFullTextStoplists";
    public const string ExcludeTableValuedFunctions = "ExcludeTableValuedFunctions";
    public const string ExcludeLinkedServerLogins = "ExcludeLinkedServerLogins";
    public const string ExcludeLinkedServers = "ExcludeLinkedServers";
    public const string ExcludeLogins = "ExcludeLogins";
    public const string ExcludeMessageTypes = "ExcludeMessageTypes";
    public const string ExcludePartitionFunctions = "ExcludePartitionFunctions";
    public const string ExcludePartitionSchemes = "ExcludePartitionSchemes";
    public const string ExcludePermissions = "ExcludePermissions";
    public const string ExcludeQueues = "ExcludeQueues";
    public const string ExcludeRemoteServiceBindings = "ExcludeRemoteServiceBindings";
    public const string ExcludeRoleMembership = "ExcludeRoleMembership";
    public const string ExcludeRoutes = "ExcludeRoutes";
    public const string ExcludeRules = "ExcludeRules";
    public const string ExcludeScalarValuedFunctions = "ExcludeScalarValuedFunctions";
    public const string ExcludeSearchPropertyLists = "ExcludeSearchPropertyLists";
    public const string ExcludeSecurityPolicies = "ExcludeSecurityPolicies";
    public const string ExcludeSequences = "ExcludeSequences";
    public const string ExcludeServerAuditSpecifications = "ExcludeServerAuditSpecifications";
    public const string ExcludeServerRoleMembership = "ExcludeServerRoleMembership";
    public const string ExcludeServerRoles = "ExcludeServerRoles";
    public const string ExcludeServerTriggers = "ExcludeServerTriggers";
    public const string ExcludeServices = "ExcludeServices";
    public const string ExcludeSignatures = "ExcludeSignatures";
    public const string ExcludeStoredProcedures = "ExcludeStoredProcedures";
    public const string ExcludeSymmetricKeys = "ExcludeSymmetricKeys";
    public const string ExcludeSynonyms = "ExcludeSynonyms";
    public const string ExcludeTables = "ExcludeTables";
    public const string ExcludeUserDefinedDataTypes = "ExcludeUserDefinedDataTypes";
    public const string ExcludeUserDefinedTableTypes = "ExcludeUserDefinedTableTypes";
    public const string ExcludeUsers = "ExcludeUsers";
    public const string ExcludeViews = "ExcludeViews";
    /// <summary>
    /// This is the last Deployment key; its DoNotDrop twin is DoNotDropXmlSchemaCollections.
    /// </summary>
    public const string ExcludeXmlSchemaCollections = "ExcludeXmlSchemaCollections";
  }

  /// <summary>
  /// Database option keys, plus four constants that hold default values rather than key names.
  /// </summary>
  public class Catalog
  {
    /// <summary>
    /// These four constants, which end in "Default", hold values, not keys. Each one pairs by name
    /// with a key below: QueryStoreIntervalLength, TargetRecoveryTimePeriod, TwoDigitYearCutoff and
    /// ChangeTrackingRetentionPeriod. They are strings, so a caller that needs a number must parse
    /// them; for example, int.Parse on "2" gives 2.
    /// </summary>
    public const string QueryStoreIntervalLengthDefault = "1";
    public const string TargetRecoveryTimePeriodDefault = "0";
    public const string TwoDigitYearCutoffDefault = "2049";
    public const string ChangeTrackingRetentionPeriodDefault = "2";
    public const string DefaultCollation = "DefaultCollation";
    /// <summary>
    /// AnsiNullDefault and AnsiNullsEnabled ("AnsiNulls") both begin with "AnsiNull", so a prefix
    /// match on that text hits both.
    /// </summary>
    public const string AnsiNullDefault = "AnsiNullDefault";
    /// <summary>
    /// The value is "AnsiNulls", without the "Enabled" that the constant's name carries.
    /// </summary>
    public const string AnsiNullsEnabled = "AnsiNulls";
    public const string AnsiPadding = "AnsiPadding";
    public const string AnsiWarnings = "AnsiWarnings";
    public const string ArithAbort = "ArithAbort";
    public const string ConcatNullYieldsNull = "ConcatNullYieldsNull";
    public const string QuotedIdentifier = "QuotedIdentifier";
    public const string NumericRoundAbort = "NumericRoundAbort";
    public const string RecursiveTriggersEnabled = "RecursiveTriggersEnabled";
    public const string CloseCursorOnCommitEnabled = "CloseCursorOnCommitEnabled";
    public const string AutoClose = "AutoClose";
    public const string AutoCreateStatistics = "AutoCreateStatistics";
    /// <summary>
    /// AutoCreateStatistics is a prefix of AutoCreateStatisticsIncremental, just as
    /// AutoUpdateStatistics is of AutoUpdateStatisticsAsynchronously.
    /// </summary>
    public const string AutoCreateStatisticsIncremental = "AutoCreateStatisticsIncremental";
    public const string AutoShrink = "AutoShrink";
    public const string AutoUpdateStatistics = "AutoUpdateStatistics";
    public const string TornPageDetection = "TornPageDetection";
    public const string EnableFullTextSearch = "EnableFullTextSearch";
    public const string DefaultFilegroup = "DefaultFilegroup";
    /// <summary>
    /// Both language values gain a "Database" prefix that the constant names lack. This one also
    /// writes "Fulltext" with a lower-case t.
    /// </summary>
    public const string DefaultFullTextLanguage = "DatabaseDefaultFulltextLanguage";
    public const string DefaultLanguage = "DatabaseDefaultLanguage";
    public const string Trustworthy = "Trustworthy";
    public const string AutoUpdateStatisticsAsynchronously = "AutoUpdateStatisticsAsynchronously";
    public const string DateCorrelationOptimizationOn = "DateCorrelationOptimizationOn";
    public const string AllowSnapshotIsolation = "AllowSnapshotIsolation";
    public const string ReadCommittedSnapshot = "ReadCommittedSnapshot";
    public const string MemoryOptimizedElevateToSnapshot = "MemoryOptimizedElevateToSnapshot";
    public const string DatabaseChaining = "DatabaseChaining";
    public const string VardecimalStorageFormatOn = "VardecimalStorageFormatOn";
    public const string SupplementalLoggingOn = "SupplementalLoggingOn";
    public const string DefaultFileStreamFilegroup = "DefaultFileStreamFilegroup";
    public const string IsChangeTrackingOn = "IsChangeTrackingOn";
    public const string IsChangeTrackingAutoCleanupOn = "IsChangeTrackingAutoCleanupOn";
    /// <summary>
    /// The retention amount and its unit are stored under separate keys,
    /// ChangeTrackingRetentionPeriod and ChangeTrackingRetentionUnit. The same split holds for
    /// TargetRecoveryTimePeriod and TargetRecoveryTimeUnit.
    /// </summary>
    public const string ChangeTrackingRetentionPeriod = "ChangeTrackingRetentionPeriod";
    public const string IsEncryptionOn = "IsEncryptionOn";
    public const string IsBrokerPriorityHonored = "IsBrokerPriorityHonored";
    public const string IsNestedTriggersOn = "IsNestedTriggersOn";
    public const string IsTransformNoiseWordsOn = "IsTransformNoiseWordsOn";
    public const string TwoDigitYearCutoff = "TwoDigitYearCutoff";
    public const string FileStreamDirectoryName = "FileStreamDirectoryName";
    public const string CompatibilityMode = "CompatibilityMode";
    public const string DatabaseState = "DatabaseState";
    public const string UpdateOptions = "UpdateOptions";
    public const string DefaultCursor = "DefaultCursor";
    public const string DatabaseAccess = "DatabaseAccess";
    public const string Recovery = "Recovery";
    public const string DelayedDurability = "DelayedDurability";
    public const string ServiceBrokerOption = "ServiceBrokerOption";
    public const string PageVerify = "PageVerify";
    public const string Parameterization = "Parameterization";
    public const string ChangeTrackingRetentionUnit = "ChangeTrackingRetentionUnit";
    public const string Containment = "Containment";
    public const string NonTransactedFileStreamAccess = "NonTransactedFileStreamAccess";
    public const string TargetRecoveryTimePeriod = "TargetRecoveryTimePeriod";
    public const string TargetRecoveryTimeUnit = "TargetRecoveryTimeUnit";
    public const string QueryStoreCaptureMode = "QueryStoreCaptureMode";
    public const string CatalogCollation = "CatalogCollation";
    public const string QueryStoreDesiredState = "QueryStoreDesiredState";
    public const string QueryStoreFlushInterval = "QueryStoreFlushInterval";
    /// <summary>
    /// The value is "QueryStoreStatsInterval", not the constant's name. The matching default
    /// constant at the top of this class keeps the constant's naming.
    /// </summary>
    public const string QueryStoreIntervalLength = "QueryStoreStatsInterval";
    public const string QueryStoreMaxStorageSize = "QueryStoreMaxStorageSize";
    public const string QueryStoreMaxPlansPerQuery = "QueryStoreMaxPlansPerQuery";
    public const string QueryStoreStaleQueryThreshold = "QueryStoreStaleQueryThreshold";
    /// <summary>
    /// Each DbScopedConfig key has a twin whose value is the same text with "Secondary" added. A
    /// StartsWith match on the first key therefore also returns its twin.
    /// </summary>
    public const string DbScopedConfigMaxDOP = "DbScopedConfigMaxDOP";
    public const string DbScopedConfigMaxDOPSecondary = "DbScopedConfigMaxDOPSecondary";
    public const string DbScopedConfigParameterSniffing = "DbScopedConfigParameterSniffing";
    public const string DbScopedConfigParameterSniffingSecondary = "DbScopedConfigParameterSniffingSecondary";
    public const string DbScopedConfigLegacyCardinalityEstimation = "DbScopedConfigLegacyCardinalityEstimation";
    public const string DbScopedConfigLegacyCardinalityEstimationSecondary = "DbScopedConfigLegacyCardinalityEstimationSecondary";
    public const string DbScopedConfigOptimizerHotfixes = "DbScopedConfigOptimizerHotfixes";
    public const string DbScopedConfigOptimizerHotfixesSecondary = "DbScopedConfigOptimizerHotfixesSecondary";
    public const string TemporalHistoryRetentionEnabled = "TemporalHistoryRetentionEnabled";
    public const string RemoteDataEnabled = "RemoteDataEnabled";
    public const string DataRetentionEnabled = "DataRetentionEnabled";
  }

  /// <summary>
  /// Keys that belong to none of the groups above.
  /// </summary>
  public class Other
  {
    public const string TargetFramework = "TargetFramework";
    /// <summary>
    /// IntermediateTargetFullFileName is a separate key from Project.TargetPath and SqlTargetPath.
    /// </summary>
    public const string IntermediateTargetFullFileName = "IntermediateTargetFullFileName";
  }

}
