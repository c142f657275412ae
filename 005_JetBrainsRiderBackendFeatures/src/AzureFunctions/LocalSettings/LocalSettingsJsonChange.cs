/*
 * Immutable holder that carries a single project reference, set once in the constructor.
 */
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.LocalSettings
{
  internal class LocalSettingsJsonChange
  {
    public LocalSettingsJsonChange(IProject project)
    {
      Project = project;
    }
    
    internal IProject Project { get; }
  }
}
