/*
 * Describes one folder in a file layout: its name, whether it may sit under a schema folder, and
 * which model types are placed in it.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders;

internal interface IFileStructureFolder
{
  public string Name { get; }
  public bool CanBeUnderSchemaFolder { get; }
  public IEnumerable<OptionalType> TypesToPlaceHere { get; }
}
