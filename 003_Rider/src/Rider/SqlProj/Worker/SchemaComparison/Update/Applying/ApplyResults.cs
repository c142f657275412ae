/*
 * Holds what the appliers produce from one update: the file create, update and delete sets, the
 * property settings, and the reference and XML schema changes.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Models;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Applying
{
    internal class ApplyResults
    {
        public RdSqlProjectFilesChanges FilesChanges { get; set; }
        public List<RdSetSqlProjectProperty> PropertiesChanges { get; set; }
        public RdSqlProjectReferencesChanges ReferencesChanges { get; set; }
        public RdSqlProjectXmlSchemasChanges XmlSchemasChanges { get; set; }
    }
}
