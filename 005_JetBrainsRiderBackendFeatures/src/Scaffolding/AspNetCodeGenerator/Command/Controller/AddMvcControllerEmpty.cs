/*
 * Empty MVC controller command with no overrides, so every option keeps the controller base
 * default.
 */
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.Controller
{
  public class AddMvcControllerEmpty : GenerateControllerBase
  {
    public AddMvcControllerEmpty(IProject project, string name, IProjectFolder location, int bootstrapVersion) : base(project, name, location, bootstrapVersion)
    {
    }
  }
}
