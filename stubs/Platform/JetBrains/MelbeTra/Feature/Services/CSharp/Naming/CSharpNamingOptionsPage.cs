// Stand-in for the vendor platform's CSharpNamingOptionsPage: the C# options page of naming rules,
// whether any rule was detected in the code, whether such rules apply, whether the inspection checks
// names, and the notice of a config file that overrides the page.
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.EditorConfig;
using JetBrains.MelbeTra.Feature.Services.Naming.UI;

namespace JetBrains.MelbeTra.Feature.Services.CSharp.Naming
{
  public class CSharpNamingOptionsPage : INamingPageBase
  {
    public CSharpNamingOptionsPage(Lifetime lifetime)
    {
      IsAnyRuleWasAutoDetected = new Property<bool>(lifetime, "IsAnyRuleWasAutoDetected");
      ApplyAutoDetectedRules = new Property<bool>(lifetime, "ApplyAutoDetectedRules");
      IsNamingInspectionEnabled = new Property<bool>(lifetime, "IsNamingInspectionEnabled", true);
      EditorConfigNotification = new Property<EditorConfigNotification>(lifetime, "EditorConfigNotification");
    }

    public List<NamingRuleItem> Items { get; } = new List<NamingRuleItem>();
    IEnumerable<NamingRuleItem> INamingPageBase.Items => Items;
    public IProperty<bool> IsAnyRuleWasAutoDetected { get; }
    public IProperty<bool> ApplyAutoDetectedRules { get; }
    public IProperty<bool> IsNamingInspectionEnabled { get; }
    public IProperty<EditorConfigNotification> EditorConfigNotification { get; }

    public bool OnOk() => true;
  }
}
