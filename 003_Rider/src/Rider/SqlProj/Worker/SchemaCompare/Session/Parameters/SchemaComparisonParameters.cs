/*
 * Holds the mutable state of one schema compare session: the deployment options, observable source
 * and target participants, and the sets of excluded source and target objects. Callers can change
 * or swap the sides and toggle exclusions. AsSchemaComparison turns the current state into a new
 * DacFx SchemaComparison on every call. Project sides are resolved at that point from the loaded
 * project storage, under the project model read lock.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Rd.Base;
using JetBrains.Util;
using Microsoft.SqlServer.Dac;
using Microsoft.SqlServer.Dac.Compare;
using Microsoft.SqlServer.Dac.Model;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Options;
using Rider.Sqlproj.Worker.Projects;
using Rider.Sqlproj.Worker.Projects.Lock;
using Rider.Sqlproj.Worker.SchemaCompare.Participants;

namespace Rider.Sqlproj.Worker.SchemaCompare.Session.Parameters;

public class SchemaComparisonParameters
{
    private readonly ProjectsStorage projectsStorage;
    private readonly SqlProjectModelLock projectModelLock;
    /// <summary>
    /// Source and target are ViewableProperty values, so subscribers to Source or Target are
    /// notified of every SetSource, SetTarget and Switch.
    /// </summary>
    private readonly ViewableProperty<SchemaCompareParticipant?> _source;
    private readonly ViewableProperty<SchemaCompareParticipant?> _target;

    /// <summary>
    /// Both sets use the value comparer, so adding an id that is already present changes nothing,
    /// and removing works with a freshly built id for the same object.
    /// </summary>
    private readonly HashSet<SchemaComparisonExcludedObjectId> _excludedSourceObjects;
    private readonly HashSet<SchemaComparisonExcludedObjectId> _excludedTargetObjects;

    public SchemaComparisonParameters(
        DeploymentOptions options,
        SchemaCompareParticipant? source,
        SchemaCompareParticipant? target,
        IEnumerable<SchemaComparisonExcludedObjectId> excludedSourceObjects,
        IEnumerable<SchemaComparisonExcludedObjectId> excludedTargetObjects,
        ProjectsStorage projectsStorage,
        SqlProjectModelLock projectModelLock)
    {
        this.projectsStorage = projectsStorage;
        this.projectModelLock = projectModelLock;
        _source = new ViewableProperty<SchemaCompareParticipant?>(source);
        _target = new ViewableProperty<SchemaCompareParticipant?>(target);
        _excludedSourceObjects = new HashSet<SchemaComparisonExcludedObjectId>(excludedSourceObjects, new SchemaComparisonExcludedObjectIdComparer());
        _excludedTargetObjects = new HashSet<SchemaComparisonExcludedObjectId>(excludedTargetObjects, new SchemaComparisonExcludedObjectIdComparer());
        Options = options;
    }

    public DeploymentOptions Options { get; }

    public IReadonlyProperty<SchemaCompareParticipant?> Source => _source;
    public IReadonlyProperty<SchemaCompareParticipant?> Target => _target;
    /// <summary>
    /// These expose the live sets, so later Exclude and Include calls show through in collections
    /// already handed out.
    /// </summary>
    public IReadOnlyCollection<SchemaComparisonExcludedObjectId> ExcludedSourceObjects => _excludedSourceObjects;
    public IReadOnlyCollection<SchemaComparisonExcludedObjectId> ExcludedTargetObjects => _excludedTargetObjects;
    
    public void SetSource(SchemaCompareParticipant? source) => _source.Set(source);

    public void SetTarget(SchemaCompareParticipant? target) => _target.Set(target);
    
    /// <summary>
    /// Both values are read before either is set, because setting the source first would lose the
    /// original source. Between the two Set calls, both properties hold the old target.
    /// </summary>
    public void Switch()
    {
        var source = Target.Value; 
        var target = Source.Value;
        
        SetSource(source);
        SetTarget(target);
    }

    /// <summary>
    /// Exclusion is keyed by the object's type and name only, so any object with the same type and
    /// name counts as the same entry.
    /// </summary>
    public void ExcludeSourceObject(TSqlObject sqlObject)
    {
        _excludedSourceObjects.Add(GetId(sqlObject));
    }

    public void ExcludeTargetObject(TSqlObject sqlObject)
    {
        _excludedTargetObjects.Add(GetId(sqlObject));
    }

    public void IncludeSourceObject(TSqlObject sqlObject)
    {
        _excludedSourceObjects.Remove(GetId(sqlObject));
    }

    public void IncludeTargetObject(TSqlObject sqlObject)
    {
        _excludedTargetObjects.Remove(GetId(sqlObject));
    }
    
    public SchemaComparison AsSchemaComparison()
    {
        var source = Source.Value;
        var target = Target.Value;
        
        var sourceEndpoint = AsEndpoint(source);
        var targetEndpoint = AsEndpoint(target);
        
        var result = new SchemaComparison(sourceEndpoint, targetEndpoint)
        {
            Options = Options.AsDacDeployOptions(),
        };

        // The lists are cleared before copying, so the result holds exactly this session's
        // exclusions.
        result.ExcludedSourceObjects.Clear();
        result.ExcludedSourceObjects.AddRange(ExcludedSourceObjects);
        result.ExcludedTargetObjects.Clear();
        result.ExcludedTargetObjects.AddRange(ExcludedTargetObjects);

        return result;
    }
    
    private SchemaCompareEndpoint? AsEndpoint(SchemaCompareParticipant? participant)
    {
        switch (participant)
        {
            case DacpacSchemaCompareParticipant dacpac:
                return new SchemaCompareDacpacEndpoint(dacpac.DacpacFilePath);
            case DatabaseSchemaCompareParticipant database:
                return new SchemaCompareDatabaseEndpoint(database.ConnectionString);
            case ProjectSchemaCompareParticipant project:
            {
                // The lookup and the snapshot both happen inside one read lock on the project
                // model; a project missing from storage makes the call throw
                // OperationFailedException.
                using (projectModelLock.UsingReadLock())
                {
                    var loaded = projectsStorage.GetProject(project.PathToProject);

                    if (loaded == null)
                        throw new OperationFailedException($"Could not find project: {project.Name}");
                    
                    var snapshot = loaded.GetSnapshot();
                    
                    return new SchemaCompareProjectEndpoint(
                        loaded.ProjectFilePath.FullPath,
                        snapshot.Files,
                        snapshot.Dsp,
                        DacExtractTarget.SchemaObjectType);
                }
            }
            // A missing side gives a null endpoint, while any participant subtype not listed above
            // throws.
            case null:
                return null;
            default:
                throw new ArgumentOutOfRangeException(nameof(participant));
        }
    }

    private static SchemaComparisonExcludedObjectId GetId(TSqlObject sqlObject)
        => new SchemaComparisonExcludedObjectId(sqlObject.ObjectType, sqlObject.Name);
}
