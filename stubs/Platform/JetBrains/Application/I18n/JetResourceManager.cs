// Stand-in for the vendor platform's JetResourceManager: the localized strings of one resource
// set of an assembly, looked up by key; a key the assembly does not hold gives null.
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace JetBrains.Application.I18n
{
  public class JetResourceManager
  {
    private readonly ResourceManager myManager;

    public JetResourceManager(string baseName, Assembly assembly)
    {
      myManager = new ResourceManager(baseName, assembly);
    }

    protected JetResourceManager() { }

    public virtual Plurals.ChoiceFormatter ChoiceFormatter => new Plurals.ChoiceFormatter(CultureInfo.CurrentUICulture);

    public virtual string GetString(string name, CultureInfo culture = null)
    {
      try
      {
        return myManager.GetString(name, culture);
      }
      catch (MissingManifestResourceException)
      {
        return null;
      }
    }
  }
}
