/*
 * Base for the API controller commands. It differs from the MVC controller base only by reporting
 * RestWithNoViews as true for every subclass.
 */
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.Controller
{
  public abstract class GenerateApiBase : GenerateControllerBase
  {
    public GenerateApiBase(IProject project, string name, IProjectFolder location, int bootstrapVersion) : base(project, name, location, bootstrapVersion)
    {
    }

    public override bool RestWithNoViews => true;
  }
}
