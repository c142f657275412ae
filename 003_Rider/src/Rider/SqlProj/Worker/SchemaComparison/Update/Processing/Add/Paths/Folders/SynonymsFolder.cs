/*
 * Declares the Synonyms folder for SqlSynonym, which the combined layout can nest under the
 * element's schema folder.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class SynonymsFolder : IFileStructureFolder
    {
        public string Name => "Synonyms";
        public bool CanBeUnderSchemaFolder => true;
        
        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[] { KnownTypes.Schema.SqlSynonym };
    }
}
