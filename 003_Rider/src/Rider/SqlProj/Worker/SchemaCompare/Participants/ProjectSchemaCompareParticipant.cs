/*
 * Describes a SQL project file as one side of a comparison. Name is the file name without its
 * extension, so Sales.sqlproj gives Sales. Equality compares only the exact, case-sensitive path
 * string.
 */
using System.IO;

namespace Rider.Sqlproj.Worker.SchemaCompare.Participants;

public class ProjectSchemaCompareParticipant(string pathToProject) : SchemaCompareParticipant
{
  public string PathToProject { get; } = pathToProject;
  public override string Name { get; } = Path.GetFileNameWithoutExtension(pathToProject);

  protected bool Equals(ProjectSchemaCompareParticipant other) => PathToProject == other.PathToProject;
  public override bool Equals(object? obj)
  {
    if (ReferenceEquals(null, obj)) return false;
    if (ReferenceEquals(this, obj)) return true;
    if (obj.GetType() != GetType()) return false;
    return Equals((ProjectSchemaCompareParticipant)obj);
  }
  public override int GetHashCode() => PathToProject.GetHashCode();
}
