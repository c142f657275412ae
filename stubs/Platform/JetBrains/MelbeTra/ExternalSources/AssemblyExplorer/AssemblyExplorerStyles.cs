// Stand-in for the vendor platform's AssemblyExplorerStyles: the text styles of the assembly explorer's nodes.
using JetBrains.Application.UI.Components.Theming;
using JetBrains.Lifetimes;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer
{
  public abstract class AssemblyExplorerStyles
  {
    protected AssemblyExplorerStyles(Lifetime lifetime, IColorThemeManager colorThemeManager, bool subscribeToThemeChanges) { }

    public abstract TextStyle InfoTextStyle { get; protected set; }
    public abstract TextStyle UsageTextStyle { get; protected set; }
    public abstract TextStyle EmphasizedTextStyle { get; protected set; }
    public abstract TextStyle BaseInheritorsTextStyle { get; protected set; }
    public abstract TextStyle MetadataTokenTextStyle { get; }
  }
}
