/*
 * Asynchronously yields a suggested configured project, whose services lead to project properties.
 */
using System.Threading.Tasks;

namespace Microsoft.VisualStudio.ProjectSystem
{
    public interface UnconfiguredProject
    {
        Task<ConfiguredProject> GetSuggestedConfiguredProjectAsync();
    }
}
