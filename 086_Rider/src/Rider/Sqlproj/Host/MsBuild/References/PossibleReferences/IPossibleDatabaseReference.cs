using JetBrains.Rider.Model;

namespace Rider.Sqlproj.Host.MsBuild.References.PossibleReferences;

/// <summary>
/// A database that the project may reference, offered to the client under an id of the session.
/// </summary>
public interface IPossibleDatabaseReference
{
    RdPotentialDatabaseReference GetRdModel(int id);
}
