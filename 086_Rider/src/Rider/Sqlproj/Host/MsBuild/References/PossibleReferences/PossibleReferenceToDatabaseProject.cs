/*
 * Wraps a candidate SQL project. Its model pairs the session-assigned id with the project's name.
 */
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace Rider.Sqlproj.Host.MsBuild.References.PossibleReferences;

public class PossibleReferenceToDatabaseProject : IPossibleDatabaseReference
{
    public PossibleReferenceToDatabaseProject(IProject project)
    {
        Project = project;
    }

    public IProject Project { get; }

    public RdPotentialDatabaseReference GetRdModel(int id)
    {
        return new RdPotentialDatabaseReference(id, Project.Name);
    }
}
