/*
 * Browse object context that exposes an unconfigured project as its entry point.
 */
namespace Microsoft.VisualStudio.ProjectSystem.Properties
{
    public interface IVsBrowseObjectContext
    {
        UnconfiguredProject UnconfiguredProject { get; }
    }
}
