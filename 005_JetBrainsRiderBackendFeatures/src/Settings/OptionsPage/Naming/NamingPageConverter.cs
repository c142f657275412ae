/*
 * Maps naming options pages into frontend models. NamingPageConverter handles any INamingPageBase
 * page, while NamingPageConverterBase holds the shared steps: each rule item becomes a model item
 * whose state, auto-detect flag, combined preview text and two naming policies stay bound to the
 * source for the lifetime. NamingPolicyConverter translates policies between the backend settings
 * types and the frontend model types in both directions, using a fixed two-way table for style
 * kinds.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.UI.Options;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.dataStructures;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.Naming
{
  [ShellComponent]
  internal class NamingPageConverter : NamingPageConverterBase
  {
    public override int Priority => 50;

    /// <summary>
    /// Produces only the rule list; the C# converter adds page-level settings on top of the same
    /// list.
    /// </summary>
    public override OptionsPageContentBase Convert(Lifetime lifetime, IOptionsPage page)
    {
      return new NamingPageContent(ConvertNamingRuleItems(lifetime, page));
    }
  }
  
  public abstract class NamingPageConverterBase : IOptionPageConverter
  {
    public abstract int Priority { get; }

    public virtual bool IsApplicable(IOptionsPage page)
    {
      return page is MelbeTra.Feature.Services.Naming.UI.INamingPageBase;
    }

    public abstract OptionsPageContentBase Convert(Lifetime lifetime, IOptionsPage page);

    /// <summary>
    /// Keeps the page's item order; an empty page yields an empty list.
    /// </summary>
    protected List<NamingRuleItem> ConvertNamingRuleItems(Lifetime lifetime, IOptionsPage page)
    {
      var namingPage = Assertion.NotNull(page as MelbeTra.Feature.Services.Naming.UI.INamingPageBase, "page as INamingPageBase");

      var result = new List<NamingRuleItem>();
      foreach (var namingRuleItem in namingPage.Items)
      {
        var namingRuleItemModel = ConvertItem(lifetime, namingRuleItem);
        result.Add(namingRuleItemModel);
      }
      return result;
    }

    /// <summary>
    /// Entity kinds are fixed at construction, while state and auto-detection flow one way and both
    /// policies sync both ways through the policy converter.
    /// </summary>
    protected NamingRuleItem ConvertItem(Lifetime lifetime, MelbeTra.Feature.Services.Naming.UI.NamingRuleItem ruleItem)
    {
      var item = new NamingRuleItem(ruleItem.EntityKinds);

      ruleItem.State.BindOneWay(lifetime, item.State, Convert);
      ruleItem.IsAutoDetected.BindOneWay(lifetime, item.IsAutoDetected);

      // we need some transformation so we're using Advise here
      ruleItem.Preview.Change.Advise_NoAcknowledgement(lifetime, () => FillPreview(ruleItem.Preview, ruleItem.ExtraPreview, item.Preview));
      ruleItem.ExtraPreview.Change.Advise_NoAcknowledgement(lifetime, () => FillPreview(ruleItem.Preview, ruleItem.ExtraPreview, item.Preview));
      // Fills the preview now, because the two change subscriptions above only react to later
      // edits.
      FillPreview(ruleItem.Preview, ruleItem.ExtraPreview, item.Preview);

      ruleItem.Policy.BindTwoWay(lifetime, item.Policy, policy => myNamingPolicyConverter.Convert(policy), policy => myNamingPolicyConverter.ConvertBack(policy));
      ruleItem.PreviewPolicy.BindTwoWay(lifetime, item.PreviewPolicy, policy => myNamingPolicyConverter.Convert(policy), policy => myNamingPolicyConverter.ConvertBack(policy));

      return item;
    }

    /// <summary>
    /// Maps the four known states one to one; any other value throws ArgumentOutOfRangeException,
    /// so a new backend state needs a case here.
    /// </summary>
    protected static StyleItemState Convert(MelbeTra.Feature.Services.Naming.UI.StyleItemState source)
    {
      switch (source)
      {
        case MelbeTra.Feature.Services.Naming.UI.StyleItemState.None:
          return StyleItemState.None;
        case MelbeTra.Feature.Services.Naming.UI.StyleItemState.WillBeApplied:
          return StyleItemState.WillBeApplied;
        case MelbeTra.Feature.Services.Naming.UI.StyleItemState.Suppressed:
          return StyleItemState.Suppressed;
        case MelbeTra.Feature.Services.Naming.UI.StyleItemState.IncorrectRule:
          return StyleItemState.IncorrectRule;
        default:
          throw new System.ArgumentOutOfRangeException(nameof(source), source, null);
      }
    }
    
    /// <summary>
    /// Joins the two previews with a space only when the extra part is non-empty: "Foo" and null
    /// give "Foo", "Foo" and "Bar" give "Foo Bar", and null with "Bar" gives " Bar".
    /// </summary>
    protected virtual void FillPreview(IProperty<string> preview, IProperty<string> extraPreview, IViewableProperty<string> target)
    {
      var firstPart = preview.Value ?? string.Empty;
      var secondPart = extraPreview.Value ?? string.Empty;
      var delimiter = secondPart.IsEmpty() ? string.Empty : " ";
      target.Value = $"{firstPart}{delimiter}{secondPart}";
    }

    /// <summary>
    /// Used by ConvertItem for both policy bindings in each direction.
    /// </summary>
    private readonly NamingPolicyConverter myNamingPolicyConverter = new NamingPolicyConverter();
  }

  public class NamingPolicyConverter
  {
    /// <summary>
    /// Converts the main rule and each extra rule in order and carries EnableInspection over
    /// unchanged.
    /// </summary>
    public NamingPolicy Convert(MelbeTra.Psi.Naming.Settings.NamingPolicy source)
    {
      var rule = Convert(source.NamingRule);
      var extraRules = new List<Rider.Model.NamingRule>();
      foreach (var extraRule in source.ExtraRules)
      {
        extraRules.Add(Convert(extraRule));
      }

      // The frontend constructor takes the main rule before the extra rules, unlike the backend
      // one in ConvertBack.
      return new Rider.Model.NamingPolicy(rule, extraRules, source.EnableInspection);
    }

    private static Rider.Model.NamingRule Convert(MelbeTra.Psi.Naming.Settings.NamingRule source)
    {
      return new Rider.Model.NamingRule(Convert(source.NamingStyleKind), source.Prefix, source.Suffix);
    }

    /// <summary>
    /// An unmapped kind is reported through Assertion.Fail and, if execution continues, becomes
    /// AaBb.
    /// </summary>
    private static NamingStyleKinds Convert(MelbeTra.Psi.Naming.Settings.NamingStyleKinds source)
    {
      if (!ourRuleKinds.TryGetLeftByRight(source, out var kind))
      {
        Assertion.Fail("can't find kind {0}", source);
        return NamingStyleKinds.AaBb;
      }

      return kind;
    }

    public MelbeTra.Psi.Naming.Settings.NamingPolicy ConvertBack(Rider.Model.NamingPolicy source)
    {
      var rule = ConvertBack(source.Rule);
      var extraRules = new List<MelbeTra.Psi.Naming.Settings.NamingRule>();
      foreach (var extraRule in source.ExtraRules)
      {
        extraRules.Add(ConvertBack(extraRule));
      }

      // The backend constructor takes extra rules first and the main rule second.
      return new MelbeTra.Psi.Naming.Settings.NamingPolicy(extraRules, rule, source.EnableInspection);
    }

    private static MelbeTra.Psi.Naming.Settings.NamingRule ConvertBack(Rider.Model.NamingRule source)
    {
      return new MelbeTra.Psi.Naming.Settings.NamingRule
      {
        Prefix = source.Prefix,
        Suffix = source.Suffix,
        NamingStyleKind = ConvertBack(source.Kind)
      };
    }

    /// <summary>
    /// Mirrors the forward lookup: an unmapped frontend kind is reported and falls back to the
    /// backend AaBb.
    /// </summary>
    private static MelbeTra.Psi.Naming.Settings.NamingStyleKinds ConvertBack(NamingStyleKinds source)
    {
      if (!ourRuleKinds.TryGetRightByLeft(source, out var kind))
      {
        Assertion.Fail("can't find kind {0}", source);
        return MelbeTra.Psi.Naming.Settings.NamingStyleKinds.AaBb;
      }

      return kind;
    }

    /// <summary>
    /// One-to-one table of the nine style kinds pairing each frontend value with the backend value
    /// of the same name; a kind missing here converts to AaBb in either direction.
    /// </summary>
    private static readonly BidirectionalMapOnDictionary<NamingStyleKinds, MelbeTra.Psi.Naming.Settings.NamingStyleKinds> ourRuleKinds =
      new BidirectionalMapOnDictionary<NamingStyleKinds, MelbeTra.Psi.Naming.Settings.NamingStyleKinds>
      {
        {NamingStyleKinds.AaBb, MelbeTra.Psi.Naming.Settings.NamingStyleKinds.AaBb},
        {NamingStyleKinds.AaBb_AaBb, MelbeTra.Psi.Naming.Settings.NamingStyleKinds.AaBb_AaBb},
        {NamingStyleKinds.AaBb_aaBb, MelbeTra.Psi.Naming.Settings.NamingStyleKinds.AaBb_aaBb},
        {NamingStyleKinds.aaBb, MelbeTra.Psi.Naming.Settings.NamingStyleKinds.aaBb},
        {NamingStyleKinds.aaBb_AaBb, MelbeTra.Psi.Naming.Settings.NamingStyleKinds.aaBb_AaBb},
        {NamingStyleKinds.aaBb_aaBb, MelbeTra.Psi.Naming.Settings.NamingStyleKinds.aaBb_aaBb},
        {NamingStyleKinds.AA_BB, MelbeTra.Psi.Naming.Settings.NamingStyleKinds.AA_BB},
        {NamingStyleKinds.aa_bb, MelbeTra.Psi.Naming.Settings.NamingStyleKinds.aa_bb},
        {NamingStyleKinds.Aa_bb, MelbeTra.Psi.Naming.Settings.NamingStyleKinds.Aa_bb}
      };
  }
}
