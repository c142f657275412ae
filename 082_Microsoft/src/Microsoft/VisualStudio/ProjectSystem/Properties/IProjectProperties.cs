/*
 * Reads a project property by name and returns its evaluated string value asynchronously.
 */
using System.Threading.Tasks;

namespace Microsoft.VisualStudio.ProjectSystem.Properties
{
    public interface IProjectProperties
    {
        Task<string> GetEvaluatedPropertyValueAsync(string propertyName);
    }
}
