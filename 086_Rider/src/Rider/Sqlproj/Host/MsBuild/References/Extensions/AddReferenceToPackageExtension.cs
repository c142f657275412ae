/*
 * Handles references to a user database shipped as a NuGet package, under the Packages source. It
 * offers no candidates and accepts only RdAddNugetPackageReference requests. The package id,
 * version and location all come from the request, and the candidate argument is ignored.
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
public class AddReferenceToPackageExtension : AddDatabaseReferenceExtension
{
    public override RdDatabaseReferenceSource Source => RdDatabaseReferenceSource.Packages;

    public override IEnumerable<IPossibleDatabaseReference> GetPossibleReferences(Lifetime lifetime, IProject project)
    {
        // Returns an empty list, so the package to reference must be named entirely in the add
        // request.
        return EmptyList<IPossibleDatabaseReference>.Enumerable;
    }

    public override bool CanAdd(RdAddDatabaseReference databaseReference)
    {
        return databaseReference is RdAddNugetPackageReference;
    }

    public override void AddReference(IProject referencingProject, RdAddDatabaseReference databaseReference, IPossibleDatabaseReference? possibleDatabaseReference,
        MsBuildSqlprojModificationSession sqlprojModificationSession)
    {
        // Any other request type throws; for a null request the message shows an empty type name.
        if (databaseReference is not RdAddNugetPackageReference addNugetPackageReference)
            throw new InvalidOperationException($"Expected: RdAddNugetPackageReference, got: {databaseReference?.GetType().Name}");
        
        sqlprojModificationSession.AddReferenceToUserDatabaseAsPackage(addNugetPackageReference.PackageId, addNugetPackageReference.Version, addNugetPackageReference.Location.FromRd());
    }
}
