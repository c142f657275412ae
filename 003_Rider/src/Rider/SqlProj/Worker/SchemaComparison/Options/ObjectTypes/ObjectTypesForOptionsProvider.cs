/*
 * Lists the schema object types offered as include or exclude options in schema compare.
 * GetTypesToDisplay is an iterator, so each enumeration walks the list anew and yields entries
 * lazily. ObjectTypesOptionsManager skips any entry whose type is not available, names each option
 * after the type's short name, sorts the options, and splits them into two lists by
 * SqlSchemaModel.IsApplicationScoped. The order here therefore does not decide the order shown.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

// MelbeTra disable RedundantLambdaParameterType
// MelbeTra disable RedundantCast
#pragma warning disable 8602, 8600

namespace Rider.SqlProj.Worker.SchemaComparison.Options.ObjectTypes
{
  internal class ObjectTypesForOptionsProvider : IObjectTypesForOptionsProvider
  {
    /// <summary>
    /// Entries must be unique by underlying type name, because ObjectTypesOptionsManager keys
    /// options by that name. A repeated or same-named type would leave only the later option in the
    /// list, while both would still write their changes to the deployment options.
    /// </summary>
    public IEnumerable<OptionalType> GetTypesToDisplay()
    {
      yield return KnownTypes.Schema.SqlSecurityPolicy;
      yield return KnownTypes.Schema.SqlDatabaseCredential;
      yield return KnownTypes.Schema.SqlExternalDataSource;
      yield return KnownTypes.Schema.SqlExternalFileFormat;
      yield return KnownTypes.Schema.SqlExternalTable;
      yield return KnownTypes.Schema.SqlDatabaseEventSession;
      yield return KnownTypes.Schema.SqlTableTypeIndex;
      yield return KnownTypes.Schema.SqlSelectiveXmlIndex;
      yield return KnownTypes.Schema.SqlSequence;
      yield return KnownTypes.Schema.SqlColumnStoreIndex;
      yield return KnownTypes.Schema.SqlFileTable;
      yield return KnownTypes.Schema.SqlUserDefinedServerRole;
      yield return KnownTypes.Schema.SqlSearchPropertyList;
      yield return KnownTypes.Schema.SqlTableType;
      yield return KnownTypes.Schema.SqlDatabaseAuditSpecification;
      yield return KnownTypes.Schema.SqlServerAudit;
      yield return KnownTypes.Schema.SqlServerAuditSpecification;
      yield return KnownTypes.Schema.SqlCryptographicProvider;
      yield return KnownTypes.Schema.SqlDatabaseEncryptionKey;
      yield return KnownTypes.Schema.SqlBrokerPriority;
      yield return KnownTypes.Schema.SqlFullTextStopList;
      yield return KnownTypes.Schema.SqlEventSession;
      yield return KnownTypes.Schema.SqlXmlIndex;
      yield return KnownTypes.Schema.SqlAggregate;
      yield return KnownTypes.Schema.SqlDatabaseDdlTrigger;
      yield return KnownTypes.Schema.SqlServerDdlTrigger;
      yield return KnownTypes.Schema.SqlAssembly;
      yield return KnownTypes.Schema.SqlUserDefinedType;
      yield return KnownTypes.Schema.SqlXmlSchemaCollection;
      yield return KnownTypes.Schema.SqlSynonym;
      yield return KnownTypes.Schema.SqlAsymmetricKey;
      yield return KnownTypes.Schema.SqlSymmetricKey;
      yield return KnownTypes.Schema.SqlMasterKey;
      yield return KnownTypes.Schema.SqlCertificate;
      yield return KnownTypes.Schema.SqlCredential;
      yield return KnownTypes.Schema.SqlSignature;
      yield return KnownTypes.Schema.SqlMessageType;
      yield return KnownTypes.Schema.SqlContract;
      yield return KnownTypes.Schema.SqlQueue;
      yield return KnownTypes.Schema.SqlService;
      yield return KnownTypes.Schema.SqlRoute;
      yield return KnownTypes.Schema.SqlEventNotification;
      yield return KnownTypes.Schema.SqlRemoteServiceBinding;
      yield return KnownTypes.Schema.SqlEndpoint;
      yield return KnownTypes.Schema.SqlPartitionScheme;
      yield return KnownTypes.Schema.SqlPartitionFunction;
      // Toggling this entry also switches ScriptDatabaseOptions, ScriptDatabaseCompatibility and
      // ScriptDatabaseCollation together in ObjectTypesOptionsManager, and GeneralOptionsManager
      // excludes or includes this type according to ScriptDatabaseOptions.
      yield return KnownTypes.Schema.SqlDatabaseOptions;
      yield return KnownTypes.Schema.SqlTable;
      yield return KnownTypes.Schema.SqlIndex;
      yield return KnownTypes.Schema.SqlUniqueConstraint;
      yield return KnownTypes.Schema.SqlPrimaryKeyConstraint;
      yield return KnownTypes.Schema.SqlForeignKeyConstraint;
      yield return KnownTypes.Schema.SqlDefaultConstraint;
      yield return KnownTypes.Schema.SqlCheckConstraint;
      yield return KnownTypes.Schema.SqlFullTextIndex;
      yield return KnownTypes.Schema.SqlStatistic;
      yield return KnownTypes.Schema.SqlView;
      yield return KnownTypes.Schema.SqlProcedure;
      yield return KnownTypes.Schema.SqlScalarFunction;
      yield return KnownTypes.Schema.SqlInlineTableValuedFunction;
      yield return KnownTypes.Schema.SqlMultiStatementTableValuedFunction;
      yield return KnownTypes.Schema.SqlDmlTrigger;
      yield return KnownTypes.Schema.SqlUserDefinedDataType;
      yield return KnownTypes.Schema.SqlRule;
      yield return KnownTypes.Schema.SqlDefault;
      yield return KnownTypes.Schema.SqlErrorMessage;
      yield return KnownTypes.Schema.SqlUser;
      yield return KnownTypes.Schema.SqlRole;
      yield return KnownTypes.Schema.SqlApplicationRole;
      yield return KnownTypes.Schema.SqlRoleMembership;
      yield return KnownTypes.Schema.SqlPermissionStatement;
      yield return KnownTypes.Schema.SqlLogin;
      yield return KnownTypes.Schema.SqlServerRoleMembership;
      yield return KnownTypes.Schema.SqlLinkedServer;
      yield return KnownTypes.Schema.SqlLinkedServerLogin;
      yield return KnownTypes.Schema.SqlFilegroup;
      yield return KnownTypes.Schema.SqlFullTextCatalog;
      yield return KnownTypes.Schema.SqlFile;
      yield return KnownTypes.Schema.SqlExtendedProperty;
    }
  }
}
