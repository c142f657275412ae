/*
 * Declares the top-level Security folder for schemas, principals, keys, certificates, permissions,
 * role memberships, audit specifications and security policies. Nesting is disabled, so none of
 * these appear under a schema folder.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class SecurityFolder : IFileStructureFolder
    {
        public string Name => "Security";
        public bool CanBeUnderSchemaFolder => false;
        
        /// <summary>
        /// None of these types is in BySchemaPathProvider's schema-scoped set, so the BySchema
        /// layout gives all of them an empty path. SqlSchema is listed here, which puts schema
        /// definitions themselves in Security rather than in their own schema folder.
        /// </summary>
        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[]
        {
            KnownTypes.Schema.SqlSchema,
            KnownTypes.Schema.SqlUser,
            KnownTypes.Schema.SqlCertificate,
            KnownTypes.Schema.SqlAsymmetricKey,
            KnownTypes.Schema.SqlMasterKey,
            KnownTypes.Schema.SqlSignature,
            KnownTypes.Schema.SqlSymmetricKey,
            KnownTypes.Schema.SqlDatabaseCredential,
            KnownTypes.Schema.SqlDatabaseEncryptionKey,
            KnownTypes.Schema.SqlDatabaseAuditSpecification,
            KnownTypes.Schema.SqlApplicationRole,
            KnownTypes.Schema.SqlRole,
            KnownTypes.Schema.SqlPermissionStatement,
            KnownTypes.Schema.SqlRoleMembership,
            KnownTypes.Schema.SqlBuiltInServerRole,
            KnownTypes.Schema.SqlUserDefinedServerRole,
            KnownTypes.Schema.SqlLinkedServerLogin,
            KnownTypes.Schema.SqlLogin,
            KnownTypes.Schema.SqlServerRoleMembership,
            KnownTypes.Schema.SqlSecurityPolicy,
            KnownTypes.Schema.SqlColumnMasterKey,
            KnownTypes.Schema.SqlColumnEncryptionKey,
        };
    }
}
