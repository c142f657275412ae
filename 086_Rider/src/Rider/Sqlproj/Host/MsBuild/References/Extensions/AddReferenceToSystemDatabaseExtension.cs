/*
 * Handles references to system databases under the SystemDatabases source. It offers no candidates
 * and accepts only RdAddSystemDatabaseReference requests. The database is translated first, and
 * the request must use the DifferentDatabaseSameServer location. The request's reference type then
 * decides whether the database is added as a package or as an artifact.
 */
using System;
using System.Collections.Generic;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Util;
using Rider.Sqlproj.Host.MsBuild.References.PossibleReferences;
using Rider.Sqlproj.Host.MsBuild.Sqlproj;
using Rider.Sqlproj.Host.MsBuild.Sqlproj.Locations;

namespace Rider.Sqlproj.Host.MsBuild.References.Extensions;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class AddReferenceToSystemDatabaseExtension : AddDatabaseReferenceExtension
{
    public override RdDatabaseReferenceSource Source => RdDatabaseReferenceSource.SystemDatabases;

    public override IEnumerable<IPossibleDatabaseReference> GetPossibleReferences(Lifetime lifetime, IProject project)
    {
        return EmptyList<IPossibleDatabaseReference>.Enumerable;
    }

    public override bool CanAdd(RdAddDatabaseReference databaseReference)
    {
        return databaseReference is RdAddSystemDatabaseReference;
    }

    public override void AddReference(IProject referencingProject, RdAddDatabaseReference databaseReference, IPossibleDatabaseReference? possibleDatabaseReference,
        MsBuildSqlprojModificationSession sqlprojModificationSession)
    {
        if (databaseReference is not RdAddSystemDatabaseReference addSystemDatabaseReference)
            throw new InvalidOperationException($"Expected: RdAddSystemDatabaseReference, got: {databaseReference.GetType().Name}");

        // The database is translated before the location is checked. A database value the
        // translator does not know therefore throws ArgumentOutOfRangeException before the
        // location is examined.
        var systemDatabase = addSystemDatabaseReference.Database.FromRd();
        // Every other location kind, such as same-database or different-server, is rejected with
        // InvalidOperationException.
        if (addSystemDatabaseReference.Location.FromRd() is not DifferentDatabaseSameServer differentDatabaseSameServer)
            throw new InvalidOperationException("System databases can only be added with location: DifferentDatabaseSameServer");

        switch (addSystemDatabaseReference.ReferenceType)
        {
            case RdSystemDatabaseReferenceType.Package:
                sqlprojModificationSession.AddReferenceToSystemDatabaseAsPackage(systemDatabase, differentDatabaseSameServer);
                break;
            case RdSystemDatabaseReferenceType.Artifact:
                sqlprojModificationSession.AddReferenceToSystemDatabaseAsArtifact(systemDatabase, differentDatabaseSameServer);
                break;
            // Any reference type other than Package or Artifact throws.
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
