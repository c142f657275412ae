// Stand-in for the vendor platform's OccurrenceUtil: the element of the code that an occurrence stands for.
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public static class OccurrenceUtil
  {
    /// <summary>The solution that the occurrence is in, where it knows it.</summary>
    public static JetBrains.ProjectModel.ISolution GetSolution(this IOccurrence occurrence) => occurrence switch
    {
      RangeOccurrence rangeOccurrence => rangeOccurrence.GetSolution(),
      DeclarationOccurrence declarationOccurrence => declarationOccurrence.Declaration.GetSolution(),
      _ => null
    };

    public static IDeclaredElement GetDeclaredElement(this IOccurrence occurrence) => occurrence switch
    {
      DeclaredElementOccurrence elementOccurrence => elementOccurrence.OccurrenceElement.GetValidDeclaredElement(),
      DeclarationOccurrence declarationOccurrence => declarationOccurrence.Declaration.DeclaredElement,
      _ => null
    };
  }
}
