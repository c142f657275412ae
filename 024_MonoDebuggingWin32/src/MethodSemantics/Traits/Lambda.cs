/*
 * Describes a method compiled from a lambda. When the creator recognises a method as a lambda, it
 * parses the owner method's name and the lambda's ordinal from the generated method name. The
 * owner can then be looked up by that name.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;
using Mono.Debugging.Autofac;
using Mono.Debugging.Win32.MethodSemantics.Factories;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.MethodSemantics.Traits;

internal sealed class Lambda : CorMethodTrait
{
  public Lambda([NotNull] CorDebuggerSession session, [NotNull] IMetadataMethod method, [NotNull] string ownerName, int? ordinal) : base(session, method)
  {
    OwnerName = ownerName;
    Ordinal = ordinal;
  }

  [NotNull]
  public string OwnerName { get; }

  public int? Ordinal { get; }

  [CanBeNull]
  public IMetadataMethod GetOwnerMethod()
  {
    // Searches by name only in the declaring type's hierarchy; with overloads the first match
    // wins, and null means no method of that name exists there.
    return Method.DeclaringType.FindMethodsByNameInHierarchy(OwnerName).FirstOrDefault();
  }

  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  private sealed class TraitCreator : CorMethodTraitCreator<Lambda>
  {
    public TraitCreator(CorDebuggerSession session) : base(session)
    {
    }

    protected override Lambda TryCreateTrait(IMetadataMethod method)
    {
      if (!LambdaMetadataUtil.IsLambda(method))
      {
        return null;
      }

      var ownerName = LambdaMetadataUtil.ExtractOwnerMethodName(method.Name);
      var ordinal = LambdaMetadataUtil.ExtractLambdaOrdinal(method.Name);
      return new Lambda(Session, method, ownerName, ordinal);
    }
  }
}
