/*
 * Declares the Sequences folder for SqlSequence, which is nested under the schema folder when the
 * combined layout finds one.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class SequencesFolder : IFileStructureFolder
    {
        public string Name => "Sequences";
        public bool CanBeUnderSchemaFolder => true;

        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[] { KnownTypes.Schema.SqlSequence };
    }
}
