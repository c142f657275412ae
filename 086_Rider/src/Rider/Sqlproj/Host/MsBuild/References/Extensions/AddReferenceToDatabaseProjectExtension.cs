/*
 * Offers other SQL projects in the solution as reference candidates under the Projects source, and
 * adds the chosen one as a database project reference. Candidates are user-visible projects, minus
 * the project itself, projects it already references, projects that reference it, and non-SQL
 * projects. Unlike the other extensions, adding depends on the candidate object from an earlier
 * listing, not on fields of the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.Rider.Model;
using Rider.Sqlproj.Host.MsBuild.References.PossibleReferences;
using Rider.Sqlproj.Host.MsBuild.Sqlproj;

namespace Rider.Sqlproj.Host.MsBuild.References.Extensions;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class AddReferenceToDatabaseProjectExtension : AddDatabaseReferenceExtension
{
    private ISolution _solution;
    private IModuleReferencesResolveStore _moduleReferencesResolveStore;

    public AddReferenceToDatabaseProjectExtension(ISolution solution, IModuleReferencesResolveStore moduleReferencesResolveStore)
    {
        _solution = solution;
        _moduleReferencesResolveStore = moduleReferencesResolveStore;
    }

    public override RdDatabaseReferenceSource Source => RdDatabaseReferenceSource.Projects;

    public override IEnumerable<IPossibleDatabaseReference> GetPossibleReferences(Lifetime lifetime, IProject project)
    {
        // Single() throws when the project has zero or several target frameworks, so only
        // single-target projects can list candidates. Projects that already reference this one are
        // excluded, because a reference back to them would form a cycle.
        var allReferencedSet = project.GetReferencedProjects(project.TargetFrameworkIds.Single(), true);
        var allReferencingSet = project.GetReferencingProjects(_moduleReferencesResolveStore, project.TargetFrameworkIds.Single(), true);
        
        var projectCollection = _solution.GetAllProjects()
            .Where(x => x.IsProjectFromUserView());
        
        foreach (var possibleReference in projectCollection)
        {
            if (allReferencedSet.Contains(possibleReference) || allReferencingSet.Contains(possibleReference) || possibleReference.Equals(project) || !possibleReference.IsSqlProject())
                continue;
            // The lifetime is checked only after the filters, and the method is an iterator.
            // Cancellation therefore stops further results while the caller enumerates (ToList in
            // the session), and results already yielded are kept.
            if(lifetime.IsNotAlive)
                break;
            yield return new PossibleReferenceToDatabaseProject(possibleReference);
        }
    }

    public override bool CanAdd(RdAddDatabaseReference databaseReference)
    {
        return databaseReference is RdAddDatabaseProjectReference;
    }

    public override void AddReference(IProject referencingProject, RdAddDatabaseReference databaseReference, IPossibleDatabaseReference? possibleDatabaseReference,
        MsBuildSqlprojModificationSession sqlprojModificationSession)
    {
        // Throws when the candidate is null or of another type, for example when the request had
        // no PotentialReferenceId or an id the session did not issue.
        if (possibleDatabaseReference is not PossibleReferenceToDatabaseProject possibleReferenceToDatabaseProject)
            throw new InvalidOperationException($"Expected: {nameof(PossibleReferenceToDatabaseProject)}, got: {possibleDatabaseReference?.GetType().Name ?? "null"}");
        
        // The project comes from the stored candidate, and the location comes from the request.
        sqlprojModificationSession.AddDatabaseProjectReference(possibleReferenceToDatabaseProject.Project, databaseReference.Location.FromRd());
    }
}
