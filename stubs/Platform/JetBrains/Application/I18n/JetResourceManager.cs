// Stand-in for the vendor platform's resource manager: localized strings of an assembly's
// resources in the current UI culture.
using System.Globalization;
using System.Resources;

namespace JetBrains.Application.I18n
{
  public class JetResourceManager
  {
    private readonly ResourceManager myResourceManager;

    public JetResourceManager(ResourceManager resourceManager) => myResourceManager = resourceManager;

    public virtual string GetString(string name) => myResourceManager.GetString(name, CultureInfo.CurrentUICulture);
  }
}
