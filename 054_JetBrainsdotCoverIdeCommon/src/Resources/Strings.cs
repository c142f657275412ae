/*
 * Supplies localized strings for this assembly through a resource manager that follows the culture
 * context. The static constructor subscribes to culture-context changes for the whole process and
 * swaps in a lazily built manager each time. ResourceManager reads that shared field and falls
 * back to an error manager when no context is set. Choice and DummyText both go through it.
 */
using JetBrains.Annotations;
using System.Diagnostics;
using System.Globalization;
using JetBrains.Application.I18n;
using JetBrains.Application.I18n.Plurals;
using JetBrains.Util;
using JetBrains.Lifetimes;
using System;
using System.ComponentModel;

namespace JetBrains.dotCover.Ide.Common.Resources
{
    [DebuggerNonUserCode]
    public static class Strings
    {
        static readonly ILogger ourLog = Util.Logging.Logger.GetLogger(
          "JetBrains.dotCover.Ide.Common.Resources.Strings");

        [CanBeNull]
        private static Lazy<JetResourceManager> ourResourceManager = null;

        static Strings()
        {
            CultureContextComponent.Instance.Change.Advise(Lifetime.Eternal, args =>
              {
                CultureContextComponent instance = args.HasNew ? args.New : null;
                // Lazy defers building the manager until the first lookup after a change.
                if (instance != null)
                  ourResourceManager = new Lazy<JetResourceManager>(() =>
                      instance.CreateResourceManager("JetBrains.dotCover.Ide.Common.Resources.Strings", typeof (Strings).Assembly));
                else
                  ourResourceManager = null;
              });
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static JetResourceManager ResourceManager
        {
            get
            {
                // Copying the field into a local means a concurrent change cannot null it between
                // the check and the Value read.
                Lazy<JetResourceManager> ourResourceManagerLazy = ourResourceManager;
                return ourResourceManagerLazy == null ? ErrorJetResourceManager.Instance : ourResourceManagerLazy.Value;
            }
        }

        public static string Choice(string format, params object[] args)
        {
            ChoiceFormatter f = ResourceManager.ChoiceFormatter;
            // With no choice formatter the result is the literal "???".
            return f == null ? "???" : string.Format((IFormatProvider)f, format, args);
        }

        public static string DummyText
        {
            get
            {
                return ResourceManager.GetString("DummyText", (CultureInfo)null);
            }
        }
    }
}
