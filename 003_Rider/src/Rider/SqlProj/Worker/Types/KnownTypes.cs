/*
 * Resolves SQL schema model, provider and model-options types by full name from the assembly that
 * SsdtLoader exposes. Each nested class builds its fields in its own static initialization, which
 * happens no later than the first access to one of its fields, so the assembly must already be
 * loaded by then. Lookups go through Assembly.GetType, which returns null for a name it cannot
 * find. Most results are wrapped in OptionalType, so an absent class shows up as IsAvailable()
 * returning false instead of as an exception.
 */
using System;
using System.Reflection;
using JetBrains.Annotations;
using Rider.SqlProj.Worker.Startup.ToolsLoading;

namespace Rider.SqlProj.Worker.Types;

/// <summary>
/// WithMembers makes JetBrains code analysis treat this class and all of its nested members as
/// used, so fields with no direct references are not reported as unused.
/// </summary>
[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
internal static class KnownTypes
{
    /// <summary>
    /// This property is not cached, so every initializer below reads whatever assembly SsdtLoader
    /// holds at that moment. If it is null then, the GetType call throws and the type
    /// initialization fails, and later accesses to that class throw TypeInitializationException.
    /// </summary>
    private static Assembly SchemaDll => SsdtLoader.SchemaDll;
    
    /// <summary>
    /// This field is stored as a plain Type rather than an OptionalType, so a missing class yields
    /// null here and callers must check for null themselves.
    /// </summary>
    public static readonly Type SqlDeploymentOptions =
        SchemaDll.GetType("Microsoft.Data.Tools.Schema.Sql.Deployment.SqlDeploymentOptions");

    /// <summary>
    /// Lookups for schema model element classes. Each short name is appended to the SchemaModel
    /// namespace, so "SqlTable" is looked up as
    /// "Microsoft.Data.Tools.Schema.Sql.SchemaModel.SqlTable".
    /// </summary>
    public static class Schema
    {
        /// <summary>
        /// Assembly.GetType with only a name is case-sensitive and does not throw when the type is
        /// absent. The null result is simply kept inside the OptionalType.
        /// </summary>
        private static OptionalType GetSchemaType(string name)
        {
            return new OptionalType(SchemaDll.GetType($"Microsoft.Data.Tools.Schema.Sql.SchemaModel.{name}"));
        }

        /// <summary>
        /// Field initializers run in text order, each with its own lookup. One missing class leaves
        /// only its own field unavailable and does not affect the fields around it.
        /// </summary>
        public static readonly OptionalType SqlTable = GetSchemaType("SqlTable");
        public static readonly OptionalType SqlView = GetSchemaType("SqlView");
        public static readonly OptionalType SqlProcedure = GetSchemaType("SqlProcedure");
        public static readonly OptionalType SqlExtendedProcedure = GetSchemaType("SqlExtendedProcedure");
        public static readonly OptionalType SqlScalarFunction = GetSchemaType("SqlScalarFunction");
        public static readonly OptionalType SqlInlineTableValuedFunction = GetSchemaType("SqlInlineTableValuedFunction");
        public static readonly OptionalType SqlMultiStatementTableValuedFunction = GetSchemaType("SqlMultiStatementTableValuedFunction");
        public static readonly OptionalType SqlIndex = GetSchemaType("SqlIndex");
        public static readonly OptionalType SqlUniqueConstraint = GetSchemaType("SqlUniqueConstraint");
        public static readonly OptionalType SqlPrimaryKeyConstraint = GetSchemaType("SqlPrimaryKeyConstraint");
        public static readonly OptionalType SqlForeignKeyConstraint = GetSchemaType("SqlForeignKeyConstraint");
        public static readonly OptionalType SqlDefaultConstraint = GetSchemaType("SqlDefaultConstraint");
        public static readonly OptionalType SqlCheckConstraint = GetSchemaType("SqlCheckConstraint");
        public static readonly OptionalType SqlFullTextIndex = GetSchemaType("SqlFullTextIndex");
        public static readonly OptionalType SqlPermissionStatement = GetSchemaType("SqlPermissionStatement");
        public static readonly OptionalType SqlSubroutineParameter = GetSchemaType("SqlSubroutineParameter");
        public static readonly OptionalType SqlComputedColumn = GetSchemaType("SqlComputedColumn");
        public static readonly OptionalType SqlTableTypeSimpleColumn = GetSchemaType("SqlTableTypeSimpleColumn");
        public static readonly OptionalType SqlSimpleColumn = GetSchemaType("SqlSimpleColumn");
        public static readonly OptionalType SqlLogin = GetSchemaType("SqlLogin");
        public static readonly OptionalType SqlFilegroup = GetSchemaType("SqlFilegroup");
        public static readonly OptionalType SqlUserDefinedDataType = GetSchemaType("SqlUserDefinedDataType");
        public static readonly OptionalType SqlRule = GetSchemaType("SqlRule");
        public static readonly OptionalType SqlDefault = GetSchemaType("SqlDefault");
        public static readonly OptionalType SqlFullTextCatalog = GetSchemaType("SqlFullTextCatalog");
        public static readonly OptionalType SqlUser = GetSchemaType("SqlUser");
        public static readonly OptionalType SqlRole = GetSchemaType("SqlRole");
        public static readonly OptionalType SqlRoleMembership = GetSchemaType("SqlRoleMembership");
        public static readonly OptionalType SqlApplicationRole = GetSchemaType("SqlApplicationRole");
        public static readonly OptionalType SqlDmlTrigger = GetSchemaType("SqlDmlTrigger");
        public static readonly OptionalType SqlLinkedServer = GetSchemaType("SqlLinkedServer");
        public static readonly OptionalType SqlLinkedServerLogin = GetSchemaType("SqlLinkedServerLogin");
        public static readonly OptionalType SqlStatistic = GetSchemaType("SqlStatistic");
        public static readonly OptionalType SqlExtendedProperty = GetSchemaType("SqlExtendedProperty");
        public static readonly OptionalType SqlDatabaseOptions = GetSchemaType("SqlDatabaseOptions");
        public static readonly OptionalType SqlServerOptions = GetSchemaType("SqlServerOptions");
        public static readonly OptionalType SqlFile = GetSchemaType("SqlFile");
        public static readonly OptionalType SqlErrorMessage = GetSchemaType("SqlErrorMessage");
        public static readonly OptionalType SqlServerRoleMembership = GetSchemaType("SqlServerRoleMembership");
        public static readonly OptionalType SqlBuiltInType = GetSchemaType("SqlBuiltInType");
        public static readonly OptionalType SqlBuiltInServerRole = GetSchemaType("SqlBuiltInServerRole");
        public static readonly OptionalType SqlSearchPropertyList = GetSchemaType("SqlSearchPropertyList");
        public static readonly OptionalType SqlUserDefinedType = GetSchemaType("SqlUserDefinedType");
        public static readonly OptionalType SqlIndexedColumnSpecification = GetSchemaType("SqlIndexedColumnSpecification");
        public static readonly OptionalType SqlAssembly = GetSchemaType("SqlAssembly");
        public static readonly OptionalType SqlDatabaseDdlTrigger = GetSchemaType("SqlDatabaseDdlTrigger");
        public static readonly OptionalType SqlServerDdlTrigger = GetSchemaType("SqlServerDdlTrigger");
        public static readonly OptionalType SqlPartitionScheme = GetSchemaType("SqlPartitionScheme");
        public static readonly OptionalType SqlPartitionFunction = GetSchemaType("SqlPartitionFunction");
        public static readonly OptionalType SqlSchema = GetSchemaType("SqlSchema");
        public static readonly OptionalType SqlSynonym = GetSchemaType("SqlSynonym");
        public static readonly OptionalType SqlXmlSchemaCollection = GetSchemaType("SqlXmlSchemaCollection");
        public static readonly OptionalType SqlMessageType = GetSchemaType("SqlMessageType");
        public static readonly OptionalType SqlContract = GetSchemaType("SqlContract");
        public static readonly OptionalType SqlQueue = GetSchemaType("SqlQueue");
        public static readonly OptionalType SqlService = GetSchemaType("SqlService");
        public static readonly OptionalType SqlRoute = GetSchemaType("SqlRoute");
        public static readonly OptionalType SqlEventNotification = GetSchemaType("SqlEventNotification");
        public static readonly OptionalType SqlRemoteServiceBinding = GetSchemaType("SqlRemoteServiceBinding");
        public static readonly OptionalType SqlCertificate = GetSchemaType("SqlCertificate");
        public static readonly OptionalType SqlSymmetricKey = GetSchemaType("SqlSymmetricKey");
        public static readonly OptionalType SqlAsymmetricKey = GetSchemaType("SqlAsymmetricKey");
        public static readonly OptionalType SqlEndpoint = GetSchemaType("SqlEndpoint");
        public static readonly OptionalType SqlAssemblyFile = GetSchemaType("SqlAssemblyFile");
        public static readonly OptionalType SqlCredential = GetSchemaType("SqlCredential");
        public static readonly OptionalType SqlMasterKey = GetSchemaType("SqlMasterKey");
        public static readonly OptionalType SqlSignature = GetSchemaType("SqlSignature");
        public static readonly OptionalType SqlXmlIndex = GetSchemaType("SqlXmlIndex");
        public static readonly OptionalType SqlAggregate = GetSchemaType("SqlAggregate");
        public static readonly OptionalType SqlTableType = GetSchemaType("SqlTableType");
        public static readonly OptionalType SqlWorkloadGroup = GetSchemaType("SqlWorkloadGroup");
        public static readonly OptionalType SqlWorkloadClassifier = GetSchemaType("SqlWorkloadClassifier");
        public static readonly OptionalType SqlTableTypeColumn = GetSchemaType("SqlTableTypeColumn");
        public static readonly OptionalType SqlTableTypeUniqueConstraint = GetSchemaType("SqlTableTypeUniqueConstraint");
        public static readonly OptionalType SqlTableTypePrimaryKeyConstraint = GetSchemaType("SqlTableTypePrimaryKeyConstraint");
        public static readonly OptionalType SqlTableTypeDefaultConstraint = GetSchemaType("SqlTableTypeDefaultConstraint");
        public static readonly OptionalType SqlTableTypeCheckConstraint = GetSchemaType("SqlTableTypeCheckConstraint");
        public static readonly OptionalType SqlSpatialIndex = GetSchemaType("SqlSpatialIndex");
        public static readonly OptionalType SqlDatabaseAuditSpecification = GetSchemaType("SqlDatabaseAuditSpecification");
        public static readonly OptionalType SqlServerAudit = GetSchemaType("SqlServerAudit");
        public static readonly OptionalType SqlServerAuditSpecification = GetSchemaType("SqlServerAuditSpecification");
        public static readonly OptionalType SqlBrokerPriority = GetSchemaType("SqlBrokerPriority");
        public static readonly OptionalType SqlCryptographicProvider = GetSchemaType("SqlCryptographicProvider");
        public static readonly OptionalType SqlDatabaseEncryptionKey = GetSchemaType("SqlDatabaseEncryptionKey");
        public static readonly OptionalType SqlFullTextStopList = GetSchemaType("SqlFullTextStopList");
        public static readonly OptionalType SqlEventSession = GetSchemaType("SqlEventSession");
        public static readonly OptionalType SqlDataCompressionOption = GetSchemaType("SqlDataCompressionOption");
        public static readonly OptionalType SqlColumnSet = GetSchemaType("SqlColumnSet");
        public static readonly OptionalType SqlSequence = GetSchemaType("SqlSequence");
        public static readonly OptionalType SqlSearchProperty = GetSchemaType("SqlSearchProperty");
        public static readonly OptionalType SqlColumnStoreIndex = GetSchemaType("SqlColumnStoreIndex");
        public static readonly OptionalType SqlFileTable = GetSchemaType("SqlFileTable");
        public static readonly OptionalType SqlSelectiveXmlIndex = GetSchemaType("SqlSelectiveXmlIndex");
        public static readonly OptionalType SqlXmlNamespace = GetSchemaType("SqlXmlNamespace");
        public static readonly OptionalType SqlPromotedNodePathForSqlType = GetSchemaType("SqlPromotedNodePathForSqlType");
        public static readonly OptionalType SqlPromotedNodePathForXQueryType = GetSchemaType("SqlPromotedNodePathForXQueryType");
        public static readonly OptionalType SqlUserDefinedServerRole = GetSchemaType("SqlUserDefinedServerRole");
        public static readonly OptionalType SqlTableTypeIndex = GetSchemaType("SqlTableTypeIndex");
        public static readonly OptionalType SqlSecurityPolicy = GetSchemaType("SqlSecurityPolicy");
        public static readonly OptionalType SqlSecurityPredicate = GetSchemaType("SqlSecurityPredicate");
        public static readonly OptionalType SqlDatabaseCredential = GetSchemaType("SqlDatabaseCredential");
        public static readonly OptionalType SqlExternalDataSource = GetSchemaType("SqlExternalDataSource");
        public static readonly OptionalType SqlExternalFileFormat = GetSchemaType("SqlExternalFileFormat");
        public static readonly OptionalType SqlExternalTable = GetSchemaType("SqlExternalTable");
        public static readonly OptionalType SqlColumnEncryptionKey = GetSchemaType("SqlColumnEncryptionKey");
        public static readonly OptionalType SqlColumnEncryptionKeyValue = GetSchemaType("SqlColumnEncryptionKeyValue");
        public static readonly OptionalType SqlColumnMasterKey = GetSchemaType("SqlColumnMasterKey");
        public static readonly OptionalType SqlDatabaseEventSession = GetSchemaType("SqlDatabaseEventSession");
        public static readonly OptionalType SqlExternalStream = GetSchemaType("SqlExternalStream");
        public static readonly OptionalType SqlExternalStreamingJob = GetSchemaType("SqlExternalStreamingJob");
        public static readonly OptionalType SqlEdgeConstraint = GetSchemaType("SqlEdgeConstraint");
    }

    /// <summary>
    /// Unlike Schema, this class appends names directly to the Sql namespace without SchemaModel,
    /// so "Sql150DatabaseSchemaProvider" becomes
    /// "Microsoft.Data.Tools.Schema.Sql.Sql150DatabaseSchemaProvider".
    /// </summary>
    public static class Providers
    {
        /// <summary>
        /// Because the prefix differs, a class that lives under SchemaModel is not found through
        /// this method, and its field ends up unavailable.
        /// </summary>
        private static OptionalType GetProviderType(string name)
        {
            return new OptionalType(SchemaDll.GetType($"Microsoft.Data.Tools.Schema.Sql.{name}"));
        }

        /// <summary>
        /// An assembly that lacks one of these provider classes leaves only that field unavailable,
        /// while the other fields still resolve.
        /// </summary>
        public static readonly OptionalType Sql90DatabaseSchemaProvider = GetProviderType("Sql90DatabaseSchemaProvider");
        public static readonly OptionalType Sql100DatabaseSchemaProvider = GetProviderType("Sql100DatabaseSchemaProvider");
        public static readonly OptionalType Sql110DatabaseSchemaProvider = GetProviderType("Sql110DatabaseSchemaProvider");
        public static readonly OptionalType Sql120DatabaseSchemaProvider = GetProviderType("Sql120DatabaseSchemaProvider");
        public static readonly OptionalType Sql130DatabaseSchemaProvider = GetProviderType("Sql130DatabaseSchemaProvider");
        public static readonly OptionalType SqlDwDatabaseSchemaProvider = GetProviderType("SqlDwDatabaseSchemaProvider");
        public static readonly OptionalType Sql140DatabaseSchemaProvider = GetProviderType("Sql140DatabaseSchemaProvider");
        public static readonly OptionalType Sql150DatabaseSchemaProvider = GetProviderType("Sql150DatabaseSchemaProvider");
        public static readonly OptionalType Sql160DatabaseSchemaProvider = GetProviderType("Sql160DatabaseSchemaProvider");
        public static readonly OptionalType SqlAzureDatabaseSchemaProvider = GetProviderType("SqlAzureDatabaseSchemaProvider");
        public static readonly OptionalType SqlAzureV12DatabaseSchemaProvider = GetProviderType("SqlAzureV12DatabaseSchemaProvider");
    }

    /// <summary>
    /// This class uses the same SchemaModel prefix as Schema, so GetOptionsType and GetSchemaType
    /// build identical full names. For example, "Sql160DatabaseModelOptions" is looked up as
    /// "Microsoft.Data.Tools.Schema.Sql.SchemaModel.Sql160DatabaseModelOptions".
    /// </summary>
    public static class Options
    {
        private static OptionalType GetOptionsType(string name)
        {
            return new OptionalType(SchemaDll.GetType($"Microsoft.Data.Tools.Schema.Sql.SchemaModel.{name}"));
        }

        public static readonly OptionalType Sql90DatabaseModelOptions = GetOptionsType("Sql90DatabaseModelOptions");
        public static readonly OptionalType Sql100DatabaseModelOptions = GetOptionsType("Sql100DatabaseModelOptions");
        public static readonly OptionalType Sql110DatabaseModelOptions = GetOptionsType("Sql110DatabaseModelOptions");
        public static readonly OptionalType Sql120DatabaseModelOptions = GetOptionsType("Sql120DatabaseModelOptions");
        public static readonly OptionalType Sql130DatabaseModelOptions = GetOptionsType("Sql130DatabaseModelOptions");
        public static readonly OptionalType Sql140DatabaseModelOptions = GetOptionsType("Sql140DatabaseModelOptions");
        public static readonly OptionalType Sql150DatabaseModelOptions = GetOptionsType("Sql150DatabaseModelOptions");
        public static readonly OptionalType Sql160DatabaseModelOptions = GetOptionsType("Sql160DatabaseModelOptions");
    }
}
