/*
 * Hands out the common property set whose values are then read by name.
 */
namespace Microsoft.VisualStudio.ProjectSystem.Properties
{
    public interface IProjectPropertiesProvider
    {
        IProjectProperties GetCommonProperties();
    }
}
