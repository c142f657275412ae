/*
 * Declares the top-level Server Objects folder for linked servers, error messages, credentials,
 * cryptographic providers, event sessions, audits, endpoints, server DDL triggers, and workload
 * groups and classifiers. Its false flag keeps these out of any schema folder, and none of these
 * types gets a schema folder in the BySchema layout.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class ServerObjectsFolder : IFileStructureFolder
    {
        public string Name => "Server Objects";
        public bool CanBeUnderSchemaFolder => false;
        
        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[]
        {
            KnownTypes.Schema.SqlLinkedServer,
            KnownTypes.Schema.SqlErrorMessage,
            KnownTypes.Schema.SqlCredential,
            KnownTypes.Schema.SqlCryptographicProvider,
            KnownTypes.Schema.SqlEventSession,
            KnownTypes.Schema.SqlServerAudit,
            KnownTypes.Schema.SqlServerAuditSpecification,
            KnownTypes.Schema.SqlEndpoint,
            KnownTypes.Schema.SqlServerDdlTrigger,
            KnownTypes.Schema.SqlWorkloadGroup,
            KnownTypes.Schema.SqlWorkloadClassifier,
        };
    }
}
