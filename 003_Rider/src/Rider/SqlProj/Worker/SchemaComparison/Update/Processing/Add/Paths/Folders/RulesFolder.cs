/*
 * Declares the Rules folder for SqlRule, which can sit under the schema folder in the combined
 * layout.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class RulesFolder : IFileStructureFolder
    {
        public string Name => "Rules";
        public bool CanBeUnderSchemaFolder => true;
        
        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[] { KnownTypes.Schema.SqlRule };
    }
}
