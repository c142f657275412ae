// Stand-in for the vendor platform's FqnNavigator element: a code element by kind, fully qualified
// name and, for a member, its signature.
namespace JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation
{
  public sealed record Element(ElementKind Kind, string Fqn, string Signature);
}
