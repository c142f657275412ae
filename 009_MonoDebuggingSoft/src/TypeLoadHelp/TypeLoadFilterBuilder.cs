using System.Collections.Generic;
using JetBrains.Annotations;

namespace Mono.Debugging.Soft.TypeLoadHelp
{
  /// <summary>What the runtime is asked to report type loads for: types from the source files, and types of the names.</summary>
  public sealed record TypeLoadFilter([NotNull] IReadOnlyCollection<string> SourceFiles, [NotNull] IReadOnlyCollection<string> TypeNames);

  /// <summary>Collects the source files and type names of a type-load filter.</summary>
  public sealed class TypeLoadFilterBuilder
  {
    private readonly HashSet<string> mySourceFiles = new();
    private readonly HashSet<string> myTypeNames = new();

    public TypeLoadFilterBuilder WithSourceFile([NotNull] string sourceFile)
    {
      mySourceFiles.Add(sourceFile);
      return this;
    }

    public TypeLoadFilterBuilder WithTypeName([NotNull] string typeName)
    {
      myTypeNames.Add(typeName);
      return this;
    }

    [NotNull]
    public TypeLoadFilter Build() => new(new List<string>(mySourceFiles), new List<string>(myTypeNames));
  }
}
