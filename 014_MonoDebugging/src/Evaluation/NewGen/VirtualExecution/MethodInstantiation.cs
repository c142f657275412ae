using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
  /// <summary>
  /// A method as the interpreter runs it: with the generic arguments of its owner type and its own,
  /// all concrete, so the types of its signature and body resolve by substitution.
  /// </summary>
  public sealed class MethodInstantiation
  {
    private IDictionary<IMetadataTypeParameter, IMetadataType> mySubstitution;

    public MethodInstantiation([NotNull] MethodSpecification methodSpecification) => MethodSpecification = methodSpecification;

    [NotNull] public MethodSpecification MethodSpecification { get; }

    /// <summary>The method's own generic arguments.</summary>
    [NotNull] public IMetadataType[] GenericArguments => MethodSpecification.Arguments;

    /// <summary>Each generic parameter of the owner type and of the method, with its argument.</summary>
    [NotNull]
    public IDictionary<IMetadataTypeParameter, IMetadataType> Substitution
    {
      get
      {
        if (mySubstitution != null)
          return mySubstitution;
        var substitution = MetadataUtil.GetSubstitutionDictionary(MethodSpecification.OwnerType);
        var parameters = MethodSpecification.Method.TypeParameters;
        for (var i = 0; i < parameters.Length && i < GenericArguments.Length; i++)
          substitution[parameters[i]] = GenericArguments[i];
        return mySubstitution = substitution;
      }
    }

    public override string ToString() =>
      MethodSpecification + (GenericArguments.Length == 0 ? "" : "<" + string.Join(", ", GenericArguments.Select(x => x.FullName)) + ">");
  }
}
