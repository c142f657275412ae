// Stand-in for the vendor platform's CompiledElementOccurrence: an element of a compiled assembly that a
// search found.
using JetBrains.Application.UI.PopupLayout;
using JetBrains.IDE;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public class CompiledElementOccurrence : IOccurrence
  {
    public CompiledElementOccurrence(IClrDeclaredElement element) => Element = element;

    public IClrDeclaredElement Element { get; }

    public string DumpToString() => Element?.ShortName;

    public bool Navigate(ISolution solution, PopupWindowContextSource windowContext, bool transferFocus, TabOptions tabOptions = TabOptions.Default) => false;
  }
}
