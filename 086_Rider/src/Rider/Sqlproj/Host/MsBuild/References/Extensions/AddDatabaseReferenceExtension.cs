/*
 * Defines the contract for a reference source. Source keys the extension in the session;
 * GetPossibleReferences lists candidates; CanAdd picks the extension for an add request;
 * AddReference writes the reference through the modification session, optionally using a candidate
 * listed earlier.
 */
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using Rider.Sqlproj.Host.MsBuild.References.PossibleReferences;
using Rider.Sqlproj.Host.MsBuild.Sqlproj;

namespace Rider.Sqlproj.Host.MsBuild.References.Extensions;

public abstract class AddDatabaseReferenceExtension
{
    public abstract RdDatabaseReferenceSource Source { get; }
    public abstract IEnumerable<IPossibleDatabaseReference> GetPossibleReferences(Lifetime lifetime, IProject project);
    public abstract bool CanAdd(RdAddDatabaseReference databaseReference);
    public abstract void AddReference(IProject referencingProject, RdAddDatabaseReference databaseReference, IPossibleDatabaseReference? possibleDatabaseReference,
        MsBuildSqlprojModificationSession sqlprojModificationSession);
}
