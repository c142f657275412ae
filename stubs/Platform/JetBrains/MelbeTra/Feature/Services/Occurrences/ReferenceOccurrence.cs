// Stand-in for the vendor platform's ReferenceOccurrence: a use of an element, with the member and type it is in.
using JetBrains.Application.UI.PopupLayout;
using JetBrains.IDE;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public class ReferenceOccurrence : IOccurrence
  {
    private readonly IDeclaredElementEnvoy myTypeMember;
    private readonly IDeclaredElementEnvoy myTypeElement;

    public ReferenceOccurrence(ITypeMember typeMember, ITypeElement typeElement)
    {
      myTypeMember = typeMember == null ? null : new ElementEnvoy(typeMember);
      myTypeElement = typeElement == null ? null : new ElementEnvoy(typeElement);
    }

    /// <summary>How the use accesses the element.</summary>
    public ReferenceAccessType AccessType { get; init; } = ReferenceAccessType.OTHER;
    /// <summary>The line and column of the use in its document.</summary>
    public JetBrains.DocumentModel.DocumentCoords DocumentCoords { get; init; }

    /// <summary>The member that the use is in, or null.</summary>
    public IDeclaredElementEnvoy GetTypeMember() => myTypeMember;
    /// <summary>The type that the use is in, or null.</summary>
    public IDeclaredElementEnvoy GetTypeElement() => myTypeElement;
    public string DumpToString() => (myTypeMember ?? myTypeElement)?.GetValidDeclaredElement()?.ShortName;
    public bool Navigate(ISolution solution, PopupWindowContextSource windowContext, bool transferFocus, TabOptions tabOptions = TabOptions.Default) => false;

    private sealed class ElementEnvoy : IDeclaredElementEnvoy
    {
      private readonly IDeclaredElement myElement;
      public ElementEnvoy(IDeclaredElement element) => myElement = element;
      public IDeclaredElement GetValidDeclaredElement() => myElement.IsValid() ? myElement : null;
    }
  }
}
