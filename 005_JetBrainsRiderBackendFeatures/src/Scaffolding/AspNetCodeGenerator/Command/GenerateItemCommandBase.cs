using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command
{
  /// <summary>
  /// A command of one of the code generator's generators: the tool's common switches, then the
  /// generator's name, after which each generator adds its own arguments.
  /// </summary>
  public abstract class GenerateItemCommandBase : CodeGeneratorCommand
  {
    protected GenerateItemCommandBase([NotNull] IProject project, [CanBeNull] string name, [CanBeNull] IProjectFolder location) : base(project)
    {
      Name = name;
      Location = location;
    }

    /// <summary>The item's name; null for a generator that takes none.</summary>
    [CanBeNull] public string Name { get; }

    /// <summary>The folder the item is generated in; null for a generator that takes none.</summary>
    [CanBeNull] public IProjectFolder Location { get; }

    public abstract GeneratorKind Kind { get; }

    public override List<string> Arguments => base.Arguments.Also(args => args.Add(Kind.ToString().ToLowerInvariant()));
  }
}
