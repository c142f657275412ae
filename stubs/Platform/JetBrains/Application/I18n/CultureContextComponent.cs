// Stand-in for the vendor platform's CultureContextComponent: the shell component that knows the
// UI culture and makes the resource managers of the localized strings. Instance holds it once the
// shell has created it.
using System.Reflection;
using JetBrains.DataFlow;
using JetBrains.Application.Parts;

namespace JetBrains.Application.I18n
{
  [ShellComponent]
  public class CultureContextComponent
  {
    public static readonly IProperty<CultureContextComponent> Instance = new Property<CultureContextComponent>("CultureContextComponent.Instance");

    public CultureContextComponent()
    {
      Instance.Value = this;
    }

    public JetResourceManager CreateResourceManager(string baseName, Assembly assembly) => new JetResourceManager(baseName, assembly);
  }
}
