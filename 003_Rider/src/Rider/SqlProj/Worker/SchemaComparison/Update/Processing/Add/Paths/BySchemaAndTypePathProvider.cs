/*
 * Builds a relative folder path for a model element by nesting its type folder inside its schema
 * folder. It asks ByTypePathProvider for the element's folder object and BySchemaPathProvider for
 * its schema name, then combines the two, or falls back to whichever part exists.
 */
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders;
using System.IO;
using JetBrains.Annotations;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths
{
    [UsedImplicitly]
    internal class BySchemaAndTypePathProvider(ByTypePathProvider byTypePathProvider, BySchemaPathProvider bySchemaPathProvider)
        : IFilePathProvider
    {
        private readonly ByTypePathProvider myByTypePathProvider = byTypePathProvider;
        private readonly BySchemaPathProvider myBySchemaPathProvider = bySchemaPathProvider;

        public string Layout => "BySchemaAndSchemaType";

        public string GetPath(IModelElement modelElement)
        {
            var folder = myByTypePathProvider.GetFolder(modelElement);
            var schemaFolder = myBySchemaPathProvider.GetPath(modelElement);

            if (folder == null && string.IsNullOrEmpty(schemaFolder))
            {
                return string.Empty;
            }

            if (folder == null)
            {
                return schemaFolder;
            }

            if (string.IsNullOrEmpty(schemaFolder))
            {
                return folder.Name;
            }

            // A folder whose flag is false stays at the top level even when a schema name exists.
            // Otherwise, for schema S and the Tables folder, Path.Combine yields S, the directory
            // separator, then Tables.
            if (!folder.CanBeUnderSchemaFolder)
            {
                return folder.Name;
            }

            return Path.Combine(schemaFolder, folder.Name);
        }
    }
}
