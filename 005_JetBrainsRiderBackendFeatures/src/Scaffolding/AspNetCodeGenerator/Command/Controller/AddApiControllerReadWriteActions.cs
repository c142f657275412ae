/*
 * API controller command that differs from the empty one only by reporting ReadWriteActions as
 * true.
 */
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.Controller
{
  public class AddApiControllerReadWriteActions : GenerateApiBase
  {
    public AddApiControllerReadWriteActions(IProject project, string name, IProjectFolder location, int bootstrapVersion) : base(project, name, location, bootstrapVersion)
    {
    }
    
    public override bool ReadWriteActions => true;
  }

}
