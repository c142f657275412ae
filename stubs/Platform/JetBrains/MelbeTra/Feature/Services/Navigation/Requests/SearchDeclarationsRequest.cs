// Stand-in for the vendor platform's SearchDeclarationsRequest: the search of an element's declarations.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Requests
{
  public abstract class SearchDeclarationsRequest : SearchRequest
  {
    protected SearchDeclarationsRequest(DeclaredElementTypeUsageInfo target) { Target = target; }

    public DeclaredElementTypeUsageInfo Target { get; }
    public override string Title => "Declarations of " + Target.DeclaredElement.ShortName;
    public override ISolution Solution => Target.DeclaredElement.GetPsiServices().Solution;

    public override ICollection<IOccurrence> Search() => Search(NullProgressIndicator.Create());

    /// <summary>The occurrences of the element's declarations.</summary>
    public virtual ICollection<IOccurrence> Search(IProgressIndicator progressIndicator) =>
      Target.GetValidDeclaredElement()?.GetDeclarations().Select(declaration => (IOccurrence)new DeclarationOccurrence(declaration)).ToList() ?? new List<IOccurrence>();
  }
}
