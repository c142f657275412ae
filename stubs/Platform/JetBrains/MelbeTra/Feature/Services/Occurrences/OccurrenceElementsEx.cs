// Stand-in for the vendor platform's helpers that give the code around an occurrence: the member, type
// and namespace that a use stands in.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public static class OccurrenceElementsEx
  {
    public static IDeclaredElementEnvoy GetTypeMember(this IOccurrence occurrence) => (occurrence as ReferenceOccurrence)?.GetTypeMember();

    public static IDeclaredElementEnvoy GetTypeElement(this IOccurrence occurrence) => (occurrence as ReferenceOccurrence)?.GetTypeElement();

    public static IDeclaredElementEnvoy GetNamespace(this IOccurrence occurrence) =>
      (occurrence.GetTypeElement()?.GetValidDeclaredElement() as ITypeElement)?.GetContainingNamespace() is { } ns ? new DeclaredElementOccurrence(ns).OccurrenceElement : null;
  }
}
