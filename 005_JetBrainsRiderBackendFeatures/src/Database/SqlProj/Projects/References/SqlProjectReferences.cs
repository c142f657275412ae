/*
 * Mirrors a project's database references as a viewable map of protocol models and a parallel
 * dictionary of typed wrappers. Wrappers are created and dropped only by the map's View callback,
 * so Sync works by editing the map. It removes keys missing from the new set, syncs existing
 * wrappers, and adds new models, which then get wrappers through the callback.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.References;

internal class SqlProjectReferences
{
    private readonly IViewableMap<string, RdDatabaseProjectReference> myRdReferences;
    private readonly IFileSystemTracker myFileSystemTracker;
    /// <summary>
    /// This is filled and emptied only by the View callback, so it stays keyed the same as
    /// myRdReferences.
    /// </summary>
    private readonly Dictionary<string, IDatabaseProjectReference> myReferences = new();

    public SqlProjectReferences(
        Lifetime projectLifetime,
        [NotNull] IViewableMap<string, RdDatabaseProjectReference> rdReferences,
        [NotNull] IFileSystemTracker fileSystemTracker)
    {
        myRdReferences = rdReferences;
        myFileSystemTracker = fileSystemTracker;
        myRdReferences.View(projectLifetime, (referenceLifetime, keyAndReference) =>
        {
            var (key, rdReference) = keyAndReference;
            // Bracket runs the add now and runs the remove when the entry's lifetime ends. That
            // happens when the key is removed or replaced, or when the project lifetime ends.
            referenceLifetime.Bracket(() => { myReferences.Add(key, CreateReference(referenceLifetime, rdReference)); },
                () => { myReferences.Remove(key); });
        });
    }

    public void Sync([NotNull] IReadOnlyDictionary<string, RdDatabaseProjectReference> references)
    {
        // Example: the map holds A and B, and the new set holds A and C. B is removed first, then
        // A's wrapper is synced and C is added.
        RemoveNotExistingReferences(references);

        foreach (var (key, rdReference) in references)
        {
            if (myReferences.ContainsKey(key))
                myReferences[key].Sync(rdReference);
            else
                AddReference(rdReference);
        }
    }

    private void RemoveNotExistingReferences([NotNull] IReadOnlyDictionary<string, RdDatabaseProjectReference> references)
    {
        // ToList snapshots the entries to remove, because removing them while enumerating the live
        // map would change it mid-loop.
        foreach (var (_, rdReference) in myRdReferences.Where(x => !references.ContainsKey(x.Key)).ToList())
            RemoveReference(rdReference);
    }

    private void AddReference([NotNull] RdDatabaseProjectReference reference)
    {
        // The key is the reference's Path. Adding it fires the View callback, which creates the
        // wrapper.
        myRdReferences.Add(reference.Path, reference);
    }

    private void RemoveReference([NotNull] RdDatabaseProjectReference reference)
    {
        myRdReferences.Remove(reference.Path);
    }

    /// <summary>
    /// Picks the wrapper class by the model's runtime type. Any other type yields null.
    /// </summary>
    private IDatabaseProjectReference? CreateReference(
        Lifetime lifetime, [NotNull] RdDatabaseProjectReference reference) =>
        reference switch
        {
            RdDatabaseProjectToDatabaseProjectReference dbProjectRef =>
                new DatabaseProjectToDatabaseProjectReference(lifetime, dbProjectRef, myFileSystemTracker),
            RdDatabaseProjectToArtifactReference dacpacRef =>
                new DatabaseProjectToArtifactReference(lifetime, dacpacRef, myFileSystemTracker),
            RdDatabaseProjectToOtherProjectReference otherProjectRef =>
                new DatabaseProjectToOtherProjectReference(lifetime, otherProjectRef, myFileSystemTracker),
            RdDatabaseProjectToAssemblyReference assemblyRef =>
                new DatabaseProjectToAssemblyReference(lifetime, assemblyRef, myFileSystemTracker),
            _ => null
        };
}
