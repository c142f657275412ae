/*
 * Base type for comparison sides; each subclass supplies a display Name.
 */
namespace Rider.Sqlproj.Worker.SchemaCompare.Participants;

public abstract class SchemaCompareParticipant
{
  public abstract string Name { get; }
}
