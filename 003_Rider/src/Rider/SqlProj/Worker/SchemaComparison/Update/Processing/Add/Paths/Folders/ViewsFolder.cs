/*
 * Declares the Views folder for SqlView, nested under the schema folder in the combined layout.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class ViewsFolder : IFileStructureFolder
    {
        public string Name => "Views";
        public bool CanBeUnderSchemaFolder => true;
        
        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[] { KnownTypes.Schema.SqlView };
    }
}
