using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.Area
{
  /// <summary>
  /// An MVC area of the given name, which the generator writes under the project's Areas folder.
  /// </summary>
  public class AddMvcArea : GenerateItemCommandBase
  {
    public AddMvcArea(IProject project, string name) : base(project, name, null)
    {
    }

    public override GeneratorKind Kind => GeneratorKind.Area;

    public override List<string> Arguments => base.Arguments.Also(args => args.Add(Name));
  }
}
