/*
 * Declares the top-level Service Broker folder for queues, priorities, contracts, event
 * notifications, message types, remote service bindings, routes and services. Nesting is disabled
 * and these types are absent from BySchemaPathProvider's set, so the BySchema layout gives them an
 * empty path.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class ServiceBrokerFolder : IFileStructureFolder
    {
        public string Name => "Service Broker";
        public bool CanBeUnderSchemaFolder => false;

        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[]
        {
            KnownTypes.Schema.SqlQueue,
            KnownTypes.Schema.SqlBrokerPriority,
            KnownTypes.Schema.SqlContract,
            KnownTypes.Schema.SqlEventNotification,
            KnownTypes.Schema.SqlMessageType,
            KnownTypes.Schema.SqlRemoteServiceBinding,
            KnownTypes.Schema.SqlRoute,
            KnownTypes.Schema.SqlService
        };
    }
}
