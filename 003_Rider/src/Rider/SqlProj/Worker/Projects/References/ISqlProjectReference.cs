/*
 * Reference from one project to another: the referenced path and the SqlProject holding the
 * reference.
 */
namespace Rider.SqlProj.Worker.Projects.References;

internal interface ISqlProjectReference
{
  string Path { get; }
  
  SqlProject From { get; }
}
