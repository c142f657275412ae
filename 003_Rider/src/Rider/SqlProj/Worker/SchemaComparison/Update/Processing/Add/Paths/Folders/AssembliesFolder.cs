/*
 * Declares the top-level Assemblies folder for SqlAssembly. Its false flag keeps the combined
 * layout from nesting it under a schema folder.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class AssembliesFolder : IFileStructureFolder
    {
        public string Name => "Assemblies";
        public bool CanBeUnderSchemaFolder => false;

        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[] { KnownTypes.Schema.SqlAssembly };
    }
}
