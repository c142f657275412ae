// Stand-in for the vendor platform's FqnNavigator element kinds.
namespace JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation
{
  public enum ElementKind
  {
    Type,
    Member
  }
}
