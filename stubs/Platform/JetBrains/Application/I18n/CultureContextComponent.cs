// Stand-in for the vendor platform's culture context: the process-wide source of resource managers
// for localized strings, present once a standalone context was ensured.
using System.Reflection;
using System.Resources;
using JetBrains.Collections.Viewable;

namespace JetBrains.Application.I18n
{
  public class CultureContextComponent
  {
    public static IViewableProperty<CultureContextComponent> Instance { get; } = new ViewableProperty<CultureContextComponent>(null);

    public JetResourceManager CreateResourceManager(string baseName, Assembly assembly) =>
      new JetResourceManager(new ResourceManager(baseName, assembly));
  }
}
