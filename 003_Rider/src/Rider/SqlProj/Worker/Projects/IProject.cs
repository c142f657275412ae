/*
 * Minimal project contract: the project's path and whether it is currently valid.
 */
namespace Rider.SqlProj.Worker.Projects;

internal interface IProject
{
  public string Path { get; }

  bool IsValid();
}
