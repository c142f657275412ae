/*
 * Serves one add-database-reference session for the frontend model. The constructor indexes every
 * reference extension by its Source and registers the GetReferences and Add handlers.
 * GetReferences runs the matching extension's listing on the task scheduler under a read lock,
 * stores each candidate under a new integer id and returns models carrying that id. Add picks the
 * first extension that accepts the request, looks the candidate up by the id sent back and applies
 * the edit through EditMsBuildSqlProject. Ids are kept only in this instance, so a candidate
 * resolves only in the session that listed it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Rider.Sqlproj.Host.MsBuild.Extensions;
using Rider.Sqlproj.Host.MsBuild.References.Extensions;
using Rider.Sqlproj.Host.MsBuild.References.PossibleReferences;
using Rider.Sqlproj.Host.MsBuild.Sqlproj;

namespace Rider.Sqlproj.Host.MsBuild.References;

public class AddDatabaseReferenceSession
{
    private readonly IShellLocks _myLocks;
    private readonly ISolution _mySolution;
    private readonly IProject _myProject;
    private readonly Dictionary<RdDatabaseReferenceSource, AddDatabaseReferenceExtension> _myExtensions;

    public AddDatabaseReferenceSession(IShellLocks locks, ISolution solution, IProject project, RdAddDatabaseReferenceSession sessionModel)
    {
        _myLocks = locks;
        _mySolution = solution;
        _myProject = project;

        // ToDictionary throws if two registered extensions report the same Source.
        _myExtensions = solution.GetComponents2<AddDatabaseReferenceExtension>().ToDictionary(x => x.Source);
        sessionModel.GetReferences.SetAsync(GetReferencesHandler);
        sessionModel.Add.SetVoid(AddHandler);
    }

    private void AddHandler(RdAddDatabaseReference request)
    {
        // Extensions are selected by request type through CanAdd, not by Source; if none accepts
        // the request, an InvalidOperationException naming the request type is thrown.
        var extension = _myExtensions.Values.FirstOrDefault(x => x.CanAdd(request));
        if (extension == null)
            throw new System.InvalidOperationException($"No extension found for {request.GetType().Name}");
        
        AddReference(extension, request);
    }

    private async Task<List<RdPotentialDatabaseReference>> GetReferencesHandler(JetBrains.Lifetimes.Lifetime lifetime, RdDatabaseReferenceSource referenceSource)
    {
        // The indexer throws KeyNotFoundException when no extension is registered for the
        // requested source.
        var extension = _myExtensions[referenceSource];
        var possibleReferences = await GetPossibleReferencesFor(lifetime, extension, _myProject);
        var rdReferences = new List<RdPotentialDatabaseReference>();
        foreach (var possibleReference in possibleReferences)
        {
            // Ids keep increasing and are never cleared. Listing two candidates and then three
            // yields ids 1 and 2, then 3, 4 and 5, and the earlier entries stay resolvable.
            var id = _myPossibleReferencesStorage.Add(possibleReference);
            rdReferences.Add(possibleReference.GetRdModel(id));
        }

        return rdReferences;
    }

    private Task<List<IPossibleDatabaseReference>> GetPossibleReferencesFor(JetBrains.Lifetimes.Lifetime lifetime, AddDatabaseReferenceExtension extension, IProject project)
    {
        return lifetime.Start(_myLocks.Tasks.Scheduler, () =>
        {
            // ToList forces the whole enumeration while the read lock is held. This matters
            // because GetPossibleReferences may be a lazy iterator, as in the project extension.
            using var _ = _myLocks.UsingReadLock();
            return extension.GetPossibleReferences(lifetime, project).ToList();
        });
    }

    private void AddReference(AddDatabaseReferenceExtension extension, RdAddDatabaseReference addDatabaseReference)
    {
        // Must be called on the main thread; the read lock is then held for the whole project
        // edit, including the reload request.
        _myLocks.AssertMainThread();
        using var _ = _myLocks.UsingReadLock();
        
        _mySolution.EditMsBuildSqlProject(_myProject, session =>
        {
            extension.AddReference(_myProject, addDatabaseReference, GetPossibleReference(addDatabaseReference), session);
        });
    }

    private IPossibleDatabaseReference? GetPossibleReference(RdAddDatabaseReference addDatabaseReference)
    {
        // A missing id gives null, and so does an id this storage never issued. Each extension
        // decides whether null is acceptable.
        return addDatabaseReference.PotentialReferenceId == null ? null : _myPossibleReferencesStorage.Get(addDatabaseReference.PotentialReferenceId.Value);
    }

    /// <summary>
    /// Maps session-local integer ids to candidates. Because of the pre-increment, the first id
    /// handed out is 1.
    /// </summary>
    private class PossibleReferencesStorage
    {
        private readonly Dictionary<int, IPossibleDatabaseReference> _map = new();
        private int _nextId;

        public int Add(IPossibleDatabaseReference reference)
        {
            var id = ++_nextId;
            _map.Add(id, reference);
            return id;
        }

        public IPossibleDatabaseReference? Get(int id)
        {
            return _map.TryGetValue(id, out var reference) ? reference : null;
        }
    }

    private readonly PossibleReferencesStorage _myPossibleReferencesStorage = new();
}
