/*
 * Item type names as string constants. AssemblyReference maps to "Reference", not to its own name.
 */
namespace Rider.SqlProj.Shared;

public class SqlProjectItems
{
  public const string ArtifactReference = "ArtifactReference";
  public const string AssemblyReference = "Reference";
  public const string ProjectReference = "ProjectReference";
  public const string SqlCmdVariable = "SqlCmdVariable";
}
