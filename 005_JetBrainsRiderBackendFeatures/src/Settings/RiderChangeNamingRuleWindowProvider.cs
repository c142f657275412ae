/*
 * Maps a declared element's presentation language to an options page id and opens that page in the
 * global options dialog. Only C#, VB and XAML elements have a page. IsApplicable checks the same
 * map that ShowSettingsDialog reads, so a caller that checks it first never reaches the "page not
 * found" branch. When no options dialog owner is registered in the solution, or the language has
 * no page, the request is logged as an error and nothing is shown.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.UI.Automation;
using JetBrains.Application.UI.Components;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Intentions.Options;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Naming;
using JetBrains.MelbeTra.Psi.Naming.Settings;
using JetBrains.MelbeTra.Psi.VB;
using JetBrains.MelbeTra.Psi.Xaml;
using JetBrains.TextControl;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Settings
{
    [SolutionComponent]
    public class RiderChangeNamingRuleWindowProvider : IChangeNamingRuleWindowProvider
    {
        private readonly ILogger myLogger;

        /// <summary>
        /// Keys are the language singletons, so a lookup matches only an element whose
        /// PresentationLanguage is one of these exact instances.
        /// </summary>
        private readonly IDictionary<PsiLanguageType, string> myLanguage2PagePid =
            new Dictionary<PsiLanguageType, string>
            {
                {CSharpLanguage.Instance, "CSharpNamingStyle2"},
                {VBLanguage.Instance, "VBNamingStyle2"},
                {XamlLanguage.Instance, "Xaml.Naming"}
            };

        public RiderChangeNamingRuleWindowProvider(ILogger logger)
        {
            myLogger = logger;
        }

        public bool IsApplicable(IDeclaredElement declaredElement)
        {
            var language = declaredElement.PresentationLanguage;
            return myLanguage2PagePid.ContainsKey(language);
        }

        public void ShowSettingsDialog(string ruleName, NamingPolicy policyToChange, [NotNull] IDeclaredElement declaredElement, IPsiSourceFile psiSourceFile, ITextControl textControl, NamingManager namingManager, IUIApplicationSimple uiApplicationSimple, ISolution solution)
        {
            var optionsDialogOwner = solution.TryGetComponent<IOptionsDialogViewOwner>();
            if (optionsDialogOwner == null)
            {
                myLogger.Error("optionsDialogOwner == null || optionsManager == null");
                return;
            }

            var language = declaredElement.PresentationLanguage;
            // This TryGetValue form yields null for a missing key, which is why the result is
            // compared to null instead of using an out parameter.
            var pid = myLanguage2PagePid.TryGetValue(language);
            if (pid != null)
            {
                // Logger.Catch catches and logs an exception thrown while the dialog opens, so it
                // does not escape this method.
                Logger.Catch(() =>
                {
                    optionsDialogOwner.Show(WindowModality.Global, pid);
                });
                return;
            }

            myLogger.Error($"Page is not found for {language} language.");
        }
    }
}
