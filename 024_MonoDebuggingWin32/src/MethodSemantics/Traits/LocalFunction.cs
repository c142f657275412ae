/*
 * Describes a method compiled from a local function, recording its owner's name and its own name
 * parsed from the generated method name. It recovers what belongs to the local function itself by
 * trimming the generated method's parameter and type-parameter lists.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;
using Mono.Debugging.Autofac;
using Mono.Debugging.Win32.MethodSemantics.Factories;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.MethodSemantics.Traits;

internal sealed class LocalFunction : CorMethodTrait
{
  public LocalFunction([NotNull] CorDebuggerSession session, [NotNull] IMetadataMethod method, [NotNull] string ownerName, [NotNull] string localFunctionName) : base(session, method)
  {
    OwnerName = ownerName;
    Name = localFunctionName;
  }

  [NotNull]
  public string OwnerName { get; }

  [NotNull]
  public string Name { get; }

  [CanBeNull]
  public IMetadataMethod GetOwnerMethod()
  {
    // Owner lookup is by name in the declaring type's hierarchy, and overloads resolve to the
    // first match.
    return Method.DeclaringType.FindMethodsByNameInHierarchy(OwnerName).FirstOrDefault();
  }

  [CanBeNull]
  public ICollection<IMetadataParameter> GetOwnParameters()
  {
    int ownParametersCount = LocalFunctionMetadataUtil.GetLocalFunctionOwnParametersCount(Method);
    // Keeps only the leading parameters, as many as the utility counts as the function's own; a
    // count above the total keeps them all.
    return Method.Parameters.Take(ownParametersCount).ToArray();
  }

  [CanBeNull]
  public ICollection<IMetadataTypeParameter> GetOwnTypeParameters()
  {
    var containingMethod = GetOwnerMethod();
    // If the owner is not found or lives in another type, all type parameters are returned. With a
    // shared declaring type, the owner's come first and are skipped: an owner with T and a local
    // function with T, U yields U.
    bool funcFromContainingType = containingMethod != null && Method.DeclaringType.Equals(containingMethod.DeclaringType);
    if (!funcFromContainingType)
      return Method.TypeParameters;

    return Method.TypeParameters.Skip(containingMethod.TypeParameters.Length).ToArray();
  }

  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  private sealed class TraitCreator : CorMethodTraitCreator<LocalFunction>
  {
    public TraitCreator(CorDebuggerSession session) : base(session)
    {
    }

    protected override LocalFunction TryCreateTrait(IMetadataMethod method)
    {
      if (!LocalFunctionMetadataUtil.IsLocalFunction(method))
      {
        return null;
      }

      string ownerName = LocalFunctionMetadataUtil.ExtractOwnerMethodName(method.Name);
      string localFuncName = LocalFunctionMetadataUtil.ExtractLocalFunctionName(method.Name);
      return new LocalFunction(Session, method, ownerName, localFuncName);
    }
  }
}
