/*
 * Converts operation environments in both directions between the worker's key-value form and the
 * protocol's list of parts. A null input yields an empty environment instead of throwing.
 */
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Rider.Sqlproj.Worker.Operations.Running;

namespace Rider.Sqlproj.Worker.Operations.Rd;

public static class Translators
{
    public static RdOperationEnvironment ToRd(this OperationEnvironment environment)
    {
        List<RdOperationEnvironmentPart> list = new();
        if (environment == null) return new(list);
        foreach (var (key, value) in environment.Get())
        {
            list.Add(new(key, value));
        }
        return new(list);
    }
    
    public static OperationEnvironment FromRd(this RdOperationEnvironment rdOperationEnvironment)
    {
        Dictionary<string, string> dictionary = new();
        if (rdOperationEnvironment == null) return new(dictionary);
        foreach (var part in rdOperationEnvironment.Parts)
        {
            var (key, value) = part;
            // Indexer assignment means a duplicate key keeps the last part's value instead of
            // throwing.
            dictionary[key] = value;
        }
        return new(dictionary);
    }
}
