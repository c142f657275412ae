namespace Rider.Sqlproj.Worker.SchemaCompare.Scmp;

/// <summary>
/// One side of a comparison as the raw XML of a .scmp file describes it.
/// </summary>
internal interface ISchemaCompareParticipantFromScmp
{
}
