/*
 * Handles references to dacpac artifacts as the Artifacts source. It offers no candidates and
 * accepts only RdAddDacpacReference requests. It adds an artifact reference built from the path
 * and translated location carried by the request, so the candidate argument is ignored.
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

namespace Rider.Sqlproj.Host.MsBuild.References.Extensions;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class AddReferenceToDacpacExtension : AddDatabaseReferenceExtension
{
    public override RdDatabaseReferenceSource Source => RdDatabaseReferenceSource.Artifacts;

    public override IEnumerable<IPossibleDatabaseReference> GetPossibleReferences(Lifetime lifetime, IProject project)
    {
        // Returns an empty list, so the artifact to reference comes only from the path in the add
        // request.
        return EmptyList<IPossibleDatabaseReference>.Enumerable;
    }

    public override bool CanAdd(RdAddDatabaseReference databaseReference)
    {
        return databaseReference is RdAddDacpacReference;
    }

    public override void AddReference(IProject referencingProject, RdAddDatabaseReference databaseReference, IPossibleDatabaseReference? possibleDatabaseReference,
        MsBuildSqlprojModificationSession sqlprojModificationSession)
    {
        // Any other request type throws; for a null request the message shows an empty type name.
        if (databaseReference is not RdAddDacpacReference addDacpacReference)
            throw new InvalidOperationException($"Expected: RdAddDacpacReference, got: {databaseReference?.GetType().Name}");
        
        sqlprojModificationSession.AddArtifactReference(addDacpacReference.Path, addDacpacReference.Location.FromRd());
    }
}
