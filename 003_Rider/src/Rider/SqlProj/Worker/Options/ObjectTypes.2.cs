/*
 * Maps string ids to the DacFx ObjectType values and edits a deploy options exclusion list through
 * those ids.
 */
using System.Reflection;
using Microsoft.SqlServer.Dac;

namespace Rider.Sqlproj.Worker.Options;

public static class ObjectTypes
{
    private static readonly Dictionary<string, DeployObjectType> OurObjectTypes = new();

    /// <summary>
    /// Reflection over the public static fields of the ObjectType enum finds every enum member.
    /// Each member is keyed by its DeployObjectType id, and a repeated id overwrites the earlier
    /// entry.
    /// </summary>
    static ObjectTypes()
    {
        var fields = typeof(ObjectType).GetFields(BindingFlags.Public | BindingFlags.Static);
        foreach (var info in fields)
        {
            var value = new DeployObjectType(info);
            OurObjectTypes[value.Id] = value;
        }
    }

    public static IEnumerable<DeployObjectType> GetAll()
    {
        return OurObjectTypes.Values;
    }

    /// <summary>
    /// Replaces the whole exclusion array. Any id not in the map makes the dictionary indexer throw
    /// KeyNotFoundException.
    /// </summary>
    public static void SetExcludedObjects(DacDeployOptions options, IEnumerable<string> objectTypeIds)
    {
        options.ExcludeObjectTypes = objectTypeIds
            .Select(id => OurObjectTypes[id].Value)
            .ToArray();
    }

    /// <summary>
    /// A null existing array counts as empty. Excluding uses Union, so repeating a call adds no
    /// duplicate. Including uses Except, which removes the type and also drops any duplicates left
    /// in the array.
    /// </summary>
    public static void ExcludeOrIncludeObject(DacDeployOptions options, string objectTypeId, bool exclude)
    {
        options.ExcludeObjectTypes = exclude
            ? (options.ExcludeObjectTypes ?? Array.Empty<ObjectType>())
                .Union([OurObjectTypes[objectTypeId].Value])
                .ToArray()
            : (options.ExcludeObjectTypes ?? Array.Empty<ObjectType>())
                .Except([OurObjectTypes[objectTypeId].Value])
                .ToArray();
    }
}
