/*
 * Casts a participant read from a schema compare file to DatabaseParticipant, throwing
 * InvalidOperationException naming the actual type otherwise.
 */
namespace Rider.Sqlproj.Worker.SchemaCompare.Scmp;

internal static class SchemaCompareParticipantExtensions
{
    public static DatabaseParticipant AsDatabaseParticipant(this ISchemaCompareParticipantFromScmp participant)
    {
        return participant as DatabaseParticipant ??
               throw new InvalidOperationException($"{participant.GetType()} is not a database participant");
    }
}
