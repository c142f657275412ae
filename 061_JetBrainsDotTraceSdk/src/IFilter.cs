/*
 * Base contract for all filters, which expose only a name.
 */
namespace JetBrains.DotTrace.Sdk
{
    public interface IFilter
    {
        string Name { get; }
    }
}
