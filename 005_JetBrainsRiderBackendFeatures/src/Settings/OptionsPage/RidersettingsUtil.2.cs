/*
 * Embeds one options page inside another. EmbedPage builds the inner page of type TPage through
 * the component container, passing the lifetime and settings context as its constructor arguments,
 * then moves its content into the host page. A BeSimpleOptionsPage host receives the inner page's
 * control and search keywords, while a SimpleOptionsPage host receives each option entity with a
 * shifted indent. TraverseKeyword flattens a keyword tree into a list of strings.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.UI.Options;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage
{
  public static class RiderSettingsUtil
  {
    public static void EmbedPage<TPage>([NotNull] this BeSimpleOptionsPage that, [NotNull] Lifetime lifetime, [NotNull] JetBrains.Application.UI.Options.OptionsSettingsSmartContext optionsSettingsSmartContext,
      JetBrains.Application.Components.IComponentContainer parent, int indent) where TPage : BeSimpleOptionsPage
    {
      if (that == null) throw new ArgumentNullException("that");
      if (optionsSettingsSmartContext == null) throw new ArgumentNullException("optionsSettingsSmartContext");
      var subPage = FactoryComponentContainer.CreateInstance<TPage>(lifetime, parent, new object[] { lifetime, optionsSettingsSmartContext });
      that.AddControl(subPage.Content);
      // Keywords are copied so that an options search also finds the host page by the inner page's
      // terms.
      foreach (OptionsPageKeyword keyword in subPage.GetKeywords().Keywords)
        that.AddKeyword(keyword);
    }

    public static void EmbedPage<TPage>([NotNull] this JetBrains.Application.UI.Options.OptionsDialog.SimpleOptionsPage that, [NotNull] Lifetime lifetime, [NotNull] JetBrains.Application.UI.Options.OptionsSettingsSmartContext optionsSettingsSmartContext,
      JetBrains.Application.Components.IComponentContainer parent, int indent) where TPage : JetBrains.Application.UI.Options.OptionsDialog.SimpleOptionsPage
    {
      if (that == null) throw new ArgumentNullException("that");
      if (optionsSettingsSmartContext == null) throw new ArgumentNullException("optionsSettingsSmartContext");
      var page = FactoryComponentContainer.CreateInstance<TPage>(lifetime, parent, new object[] { lifetime, optionsSettingsSmartContext });
      // Each entity keeps its relative indent. An entity at indent 1 in the inner page, embedded
      // with indent 2, lands at 3. An entity with no recorded indent falls back to 0 and lands at
      // 2.
      foreach (var entity in page.OptionEntities)
        EmbedOptionEntity(that, entity, page.OptionIndents.TryGetValue(entity, 0) + indent);
    }

    static void EmbedOptionEntity([NotNull] this JetBrains.Application.UI.Options.OptionsDialog.SimpleOptionsPage that, JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.IOptionEntity entity, int indent)
    {
      that.OptionEntities.Add(entity);
      that.OptionIndents[entity] = indent;
    }

    internal static void TraverseKeyword([NotNull] OptionsPageKeyword keyword, [NotNull, ItemNotNull] ICollection<string> res)
    {
      var keyAccText = keyword.Word;
      // An empty word is skipped, but its children are still visited below.
      if (!keyAccText.IsEmpty())
        res.Add(keyAccText);
      // The walk is depth first, with each parent's word added before its children's words. Only
      // TreeItemOptionsPageKeyword nodes have children, so any other keyword ends the recursion
      // here.
      var listKeyword = keyword as TreeItemOptionsPageKeyword;
      if (listKeyword == null) return;
      foreach (var subKeyword in listKeyword.Children)
        TraverseKeyword(subKeyword, res);
    }
  }
}
