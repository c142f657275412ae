/*
 * Describes one side of a schema comparison backed by a dacpac file; identity rests on the file
 * path alone, so two instances with the same path are equal and hash alike, while Name is just the
 * file name without extension.
 */
using System.IO;

namespace Rider.Sqlproj.Worker.SchemaCompare.Participants;

public class DacpacSchemaCompareParticipant : SchemaCompareParticipant
{
    public DacpacSchemaCompareParticipant(string dacpacFilePath)
    {
        DacpacFilePath = dacpacFilePath;
        Name = Path.GetFileNameWithoutExtension(dacpacFilePath);
    }

    public string DacpacFilePath { get; }
    public override string Name { get; }

    protected bool Equals(DacpacSchemaCompareParticipant other)
    {
        return DacpacFilePath == other.DacpacFilePath;
    }

    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Exact runtime type check, so an instance of a subclass with the same path never compares
        // equal.
        if (obj.GetType() != GetType()) return false;
        return Equals((DacpacSchemaCompareParticipant)obj);
    }

    public override int GetHashCode()
    {
        return DacpacFilePath.GetHashCode();
    }
}
