// Stand-in for the vendor platform's NamingRuleItem: a naming rule of a naming page: the kinds of
// element it names, its state, the preview of a name and the policy (and the one previewed).
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi.Naming.Settings;

namespace JetBrains.MelbeTra.Feature.Services.Naming.UI
{
  public class NamingRuleItem
  {
    public NamingRuleItem(Lifetime lifetime, string entityKinds, NamingPolicy policy)
    {
      EntityKinds = entityKinds;
      State = new Property<StyleItemState>(lifetime, "State");
      IsAutoDetected = new Property<bool>(lifetime, "IsAutoDetected");
      Preview = new Property<string>(lifetime, "Preview", string.Empty);
      ExtraPreview = new Property<string>(lifetime, "ExtraPreview", string.Empty);
      Policy = new Property<NamingPolicy>(lifetime, "Policy", policy);
      PreviewPolicy = new Property<NamingPolicy>(lifetime, "PreviewPolicy", policy);
    }

    public string EntityKinds { get; }
    public IProperty<StyleItemState> State { get; }
    public IProperty<bool> IsAutoDetected { get; }
    public IProperty<string> Preview { get; }
    public IProperty<string> ExtraPreview { get; }
    public IProperty<NamingPolicy> Policy { get; }
    public IProperty<NamingPolicy> PreviewPolicy { get; }
  }
}
