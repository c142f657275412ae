/*
 * Keeps a fixed set of deployment option property names that must not appear among the general
 * schema compare options, and hands that set out for filtering. GeneralOptionsManager takes every
 * settable property of the deployment options type and removes each name returned by
 * GetBlackListedProperties before turning the rest into options. The set covers the target and
 * deployment settings, the ScriptDatabase flags, and the per-object-type Exclude, Ignore and
 * DoNotDrop flags. Object types are toggled through ObjectTypesOptionsManager instead.
 */
using System;
using System.Collections.Generic;

// MelbeTra disable StringLiteralTypo

namespace Rider.SqlProj.Worker.SchemaComparison.Options.General
{
  /// <summary>
  /// Holds no state beyond the set built at construction, so every instance returns the same names,
  /// and nothing here changes them afterwards.
  /// </summary>
  internal class GeneralOptionsBlackList : IGeneralOptionsBlackList
  {
    /// <summary>
    /// Names are compared with OrdinalIgnoreCase inside this set, so a lookup or a repeated entry
    /// that differs only in case counts as the same name. Removal in GeneralOptionsManager goes
    /// through the properties dictionary instead, so whether a name matches there depends on that
    /// dictionary's own comparer. A name that no settable property has makes IDictionary.Remove
    /// return false and is otherwise ignored. The three ScriptDatabase names are set elsewhere:
    /// GeneralOptionsManager copies ScriptDatabaseOptions into the collation and compatibility
    /// flags, and ObjectTypesOptionsManager sets all three when the database options object type is
    /// toggled.
    /// </summary>
    private readonly HashSet<string> myNotShownProperties = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
      "IgnoreWithNocheckOnCheckConstraints",			"IgnoreWithNocheckOnForeignKeys",
      "TargetDatabaseName",					            "CreateNewDatabase",
      "RegisterDataTierApplication",			        "BlockWhenDriftDetected",
      "AdditionalDeploymentContributorArguments",	    "AdditionalDeploymentContributors",
      
      "ScriptDatabaseOptions",							"ScriptDatabaseCollation",						"ScriptDatabaseCompatibility",

      // Should go into "Keep Object Types" - "Object Types" for Downgrade and Upgrade groups, but ...???
      "ExcludeAggregates",						"ExcludeApplicationRoles",					"ExcludeAssemblies",					"ExcludeAsymmetricKeys",
      "ExcludeBrokerPriorities",				"ExcludeCertificates",						"ExcludeContracts",						"ExcludeDatabaseRoles",
      "ExcludeDatabaseTriggers",				"ExcludeDefaults",							"ExcludeFilegroups",					"ExcludeFiles",
      "ExcludeFileTables",						"ExcludeFullTextCatalogs",					"ExcludeFullTextStoplists",				"ExcludeMessageTypes",
      "ExcludePartitionFunctions",				"ExcludePartitionSchemes",					"ExcludeQueues",						"ExcludeRemoteServiceBindings",
      "ExcludeRules",							"ExcludeScalarValuedFunctions",				"ExcludeSearchPropertyLists",			"ExcludeSecurityPolicies",
      "ExcludeSequences",						"ExcludeServices",							"ExcludeSignatures",					"ExcludeStoredProcedures",
      "ExcludeSymmetricKeys",					"ExcludeSynonyms",							"ExcludeTables",						"ExcludeTableValuedFunctions",
      "ExcludeUserDefinedDataTypes",			"ExcludeUserDefinedTableTypes",				"ExcludeClrUserDefinedTypes",			"ExcludeUsers",
      "ExcludeViews",							"ExcludeXmlSchemaCollections",				"ExcludeAudits",						"ExcludeCredentials",
      "ExcludeDatabaseScopedCredentials",		"ExcludeCryptographicProviders",			"ExcludeDatabaseAuditSpecifications",	"ExcludeEndpoints",
      "ExcludeErrorMessages",					"ExcludeEventNotifications",				"ExcludeEventSessions",					"ExcludeLinkedServerLogins",
      "ExcludeLinkedServers",					"ExcludeLogins",							"ExcludeRoutes",						"ExcludeServerAuditSpecifications",
      "ExcludeServerRoleMembership",			"ExcludeServerRoles",						"ExcludeServerTriggers",				"ExcludeColumnEncryptionKeys",
      "ExcludeColumnMasterKeys",				"ExcludeExternalDataSources",				"ExcludeExternalFileFormats",			"ExcludeExternalTables",
      "ExcludeExternalStreams",					"ExcludeExternalStreamingJobs",
      
      // Should go into "Keep Object Types" - "Databases/Server Options" for Downgrade and Upgrade groups, but ...???
      "IgnoreDatabaseWorkloadGroups",			"IgnoreWorkloadClassifiers",

      // Should go into "Keep Object Types" - "Other" for Downgrade and Upgrade groups, but ...???
      "IgnoreRoleMembership",					"IgnoreExtendedProperties",					"IgnorePermissions",

      "DoNotDropAggregates",					"DoNotDropApplicationRoles",				"DoNotDropAssemblies",					"DoNotDropAsymmetricKeys",
      "DoNotDropBrokerPriorities",				"DoNotDropCertificates",					"DoNotDropContracts",					"DoNotDropDatabaseRoles",
      "DoNotDropDatabaseTriggers",				"DoNotDropDefaults",						"DoNotDropFilegroups",					"DoNotDropFiles",
      "DoNotDropFileTables",					"DoNotDropFullTextCatalogs",				"DoNotDropFullTextStoplists",			"DoNotDropMessageTypes",
      "DoNotDropPartitionFunctions",				"DoNotDropPartitionSchemes",					"DoNotDropQueues",			"DoNotDropRemoteServiceBindings",
      "DoNotDropRules",							"DoNotDropScalarValuedFunctions",			"DoNotDropSearchPropertyLists",			"DoNotDropSecurityPolicies",
      "DoNotDropSequences",						"DoNotDropServices",						"DoNotDropSignatures",					"DoNotDropStoredProcedures",
      "DoNotDropSymmetricKeys",					"DoNotDropSynonyms",						"DoNotDropTables",						"DoNotDropTableValuedFunctions",
      "DoNotDropUserDefinedDataTypes",			"DoNotDropUserDefinedTableTypes",			"DoNotDropClrUserDefinedTypes",			"DoNotDropUsers",
      "DoNotDropViews",							"DoNotDropXmlSchemaCollections",			"DoNotDropAudits",						"DoNotDropCredentials",
      "DoNotDropDatabaseScopedCredentials",		"DoNotDropCryptographicProviders",			"DoNotDropDatabaseAuditSpecifications",	"DoNotDropEndpoints",
      "DoNotDropErrorMessages",					"DoNotDropEventNotifications",				"DoNotDropEventSessions",				"DoNotDropLinkedServerLogins",
      "DoNotDropLinkedServers",					"DoNotDropLogins",							"DoNotDropRoutes",						"DoNotDropServerAuditSpecifications",
      "DoNotDropServerRoleMembership",			"DoNotDropServerRoles",						"DoNotDropServerTriggers",				"DoNotDropPermissions",
      "DoNotDropRoleMembership",				"DoNotDropExtendedProperties",				"DoNotDropColumnEncryptionKeys",		"DoNotDropColumnMasterKeys",
      "DoNotDropExternalDataSources",			"DoNotDropExternalFileFormats",				"DoNotDropExternalTables",				"DoNotDropExternalStreams",
      "DoNotDropExternalStreamingJobs",			"DoNotDropDatabaseWorkloadGroups",			"DoNotDropWorkloadClassifiers"
    };
    
    /// <summary>
    /// Returns the field itself rather than a copy; the read-only interface only limits what
    /// callers can do through that type, and a HashSet's enumeration order is not the declaration
    /// order above.
    /// </summary>
    public IReadOnlyCollection<string> GetBlackListedProperties()
    {
      return myNotShownProperties;
    }
  }
}
