/*
 * Supplies localized strings for this assembly through a resource manager that is replaced
 * whenever the culture context changes. The static constructor subscribes for the eternal
 * lifetime; each new context installs a lazily created manager, and a cleared context makes
 * lookups fall back to the error manager. Choice and DummyText both read through ResourceManager.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using JetBrains.Application.I18n;
using JetBrains.Application.I18n.Plurals;
using JetBrains.Lifetimes;
using JetBrains.Util.Logging;

namespace JetBrains.dotCover.ViewModel.Resources
{
  [DebuggerNonUserCode]
  public static class Strings
  {
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static JetResourceManager ResourceManager
    {
      get
      {
        var resourceManager = ourResourceManager;
        // Reading the field once into a local keeps a concurrent culture change from nulling it
        // between the null check and the use.
        return resourceManager == null ? ErrorJetResourceManager.Instance : resourceManager.Value;
      }
    }
    public static string Choice(string format, params object[] args)
    {
      var choiceFormatter = ResourceManager.ChoiceFormatter;
      // Without a choice formatter the result is the literal "???" instead of an exception.
      return choiceFormatter == null ? "???" : string.Format(choiceFormatter, format, args);
    }
    
    public static string DummyText
    {
      get { return ResourceManager.GetString("DummyText", (CultureInfo)null);}
    }
    
    static readonly JetBrains.Util.ILogger ourLog = JetBrains.Util.Logging.Logger.GetLogger("JetBrains.dotCover.ViewModel.Resources.Strings");
    
    /// <summary>
    /// Null until a culture context is set; ResourceManager serves the error instance meanwhile.
    /// </summary>
    static Lazy<JetResourceManager> ourResourceManager = null;
    
    static Strings()
    {
      CultureContextComponent.Instance.Change.Advise(Lifetime.Eternal,
        args =>
        {
          var cultureContext = args.HasNew ? args.New : null;
          if (cultureContext != null)
            ourResourceManager = new Lazy<JetResourceManager>(
              () => cultureContext.CreateResourceManager("JetBrains.dotCover.ViewModel.Resources.Strings", typeof(Strings).Assembly));
          else
            ourResourceManager = null;
        });
    }
  }
}
