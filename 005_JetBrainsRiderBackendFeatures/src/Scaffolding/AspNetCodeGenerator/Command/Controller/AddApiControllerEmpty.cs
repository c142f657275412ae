/*
 * Empty API controller command that adds nothing of its own, so it runs with the API base
 * defaults.
 */
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.Controller
{
  public class AddApiControllerEmpty : GenerateApiBase
  {
    public AddApiControllerEmpty(IProject project, string name, IProjectFolder location, int bootstrapVersion) : base(project, name, location, bootstrapVersion)
    {
    }
  }
}
