/*
 * Declares the Defaults folder for SqlDefault, which the combined layout nests under the element's
 * schema folder when one is found.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class DefaultsFolder : IFileStructureFolder
    {
        public string Name => "Defaults";
        public bool CanBeUnderSchemaFolder => true;
        
        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[] { KnownTypes.Schema.SqlDefault };
    }
}
