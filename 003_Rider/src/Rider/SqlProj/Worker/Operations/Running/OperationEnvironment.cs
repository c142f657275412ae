/*
 * Holds a read-only set of name/value pairs that can be layered, with the child's values
 * overriding the parent's.
 */
namespace Rider.Sqlproj.Worker.Operations.Running;

public class OperationEnvironment(IReadOnlyDictionary<string, string> map)
{
    public IEnumerable<KeyValuePair<string, string>> Get() => map;

    /// <summary>
    /// A null child returns this instance. Otherwise the result is a new instance and this map is
    /// not changed. For example, {A=1,B=2} merged with {B=3} gives {A=1,B=3}.
    /// </summary>
    public OperationEnvironment Merge(OperationEnvironment child)
    {
        if (child == null)
            return this;

        var asDictionary = new Dictionary<string, string>(map);
        foreach (var (variableName, value) in child.Get())
        {
            asDictionary[variableName] = value;
        }

        return new OperationEnvironment(asDictionary);
    }
}
