// Stand-in for the vendor platform's IChangeNamingRuleWindowProvider: shows where the naming rule of an element is set, for the quick fix that changes it.
using JetBrains.Application.UI.Components;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Naming;
using JetBrains.MelbeTra.Psi.Naming.Settings;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Intentions.Options
{
  public interface IChangeNamingRuleWindowProvider
  {
    bool IsApplicable(IDeclaredElement declaredElement);
    void ShowSettingsDialog(string ruleName, NamingPolicy policyToChange, IDeclaredElement declaredElement, IPsiSourceFile psiSourceFile, ITextControl textControl, NamingManager namingManager, IUIApplicationSimple uiApplicationSimple, ISolution solution);
  }
}
