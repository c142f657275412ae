// Stand-in for the vendor platform's GenericFindUsagesBehaviour: which usages of a generic type a
// search finds.

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Options
{
  public enum GenericFindUsagesBehaviour
  {
    AllSubstitutions,
    ExactSubstitution
  }
}
