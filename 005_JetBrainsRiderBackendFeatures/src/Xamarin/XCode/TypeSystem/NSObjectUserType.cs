/*
 * Immutable description of a user NSObject class as exchanged with Xcode: the type, its base type,
 * its IB actions and outlets, and whether it is registered in the designer. The readers build
 * these values, and on a later sync an existing one is matched by CLI type so that its names and
 * flags carry over.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem
{
  public sealed class NSObjectUserType
  {
    [NotNull] public NSObjectType Type { get; }
    [NotNull] public NSObjectType BaseType { get; }
    [NotNull] public IReadOnlyCollection<IBAction> Actions { get; }
    [NotNull] public IReadOnlyCollection<IBOutlet> Outlets { get; }

    public bool IsRegisteredInDesigner { get; }

    public NSObjectUserType([NotNull] NSObjectType type, [NotNull] NSObjectType baseType,
      [NotNull] IReadOnlyCollection<IBAction> actions, [NotNull] IReadOnlyCollection<IBOutlet> outlets, bool isRegisteredInDesigner)
    {
      Type = type;
      BaseType = baseType;
      Actions = actions;
      Outlets = outlets;
      IsRegisteredInDesigner = isRegisteredInDesigner;
    }

    public override string ToString() => Type.ToString();
  }
}
