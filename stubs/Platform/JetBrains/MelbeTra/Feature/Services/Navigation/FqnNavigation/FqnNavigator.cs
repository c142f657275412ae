// Stand-in for the vendor platform's FqnNavigator: navigates the IDE's editor to a code element
// given by its fully qualified name. The editor is the IDE's; the stand-in keeps the elements asked
// for, in order.
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation
{
  [SolutionComponent]
  public class FqnNavigator
  {
    private readonly List<Element> myNavigated = new List<Element>();

    public IReadOnlyList<Element> Navigated { get { lock (myNavigated) return myNavigated.ToArray(); } }

    public void NavigateTo(Element element)
    {
      lock (myNavigated) myNavigated.Add(element);
    }
  }
}
