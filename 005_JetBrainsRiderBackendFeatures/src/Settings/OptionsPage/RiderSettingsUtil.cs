/*
 * Extension helpers that let one options page show the contents of another page as its own. Each
 * EmbedPage overload builds the inner page through the component container with the host's
 * lifetime and settings context. The BeSimpleOptionsPage overload adds the inner page's whole
 * control and copies its search keywords. The SimpleOptionsPage overload moves the option entities
 * one by one and shifts their indents. TraverseKeyword flattens a keyword tree into a string
 * collection.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.Diagnostics;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage
{
  public static class RiderSettingsUtil
  {
    /// <param name="indent">default indent for control packed in the page</param>
    public static void EmbedPage<TPage>([NotNull] this BeSimpleOptionsPage that, Lifetime lifetime,
      [NotNull] OptionsSettingsSmartContext optionsSettingsSmartContext, IComponentContainer parent, int indent)
      where TPage : BeSimpleOptionsPage
    {
      if (that == null) throw new ArgumentNullException("that");
      if (optionsSettingsSmartContext == null) throw new ArgumentNullException("optionsSettingsSmartContext");
      // The inner page gets the same lifetime and settings context as the host, so both pages work
      // against one context and the inner page ends with the host's lifetime.
      TPage page = FactoryComponentContainer.CreateInstance<TPage>(lifetime, parent, lifetime, optionsSettingsSmartContext);

      that.AddControl(page.Content, false, null);
      // Copying the keywords means a search in the options dialog finds the host page by words
      // that belong to the embedded page.
      foreach (var keyword in page.GetKeywords().Keywords)
        that.AddKeyword(keyword);
    }

    /// <param name="indent">default indent for control packed in the page</param>
    public static void EmbedPage<TPage>([NotNull] this SimpleOptionsPage that, Lifetime lifetime,
      [NotNull] OptionsSettingsSmartContext optionsSettingsSmartContext, IComponentContainer parent, int indent)
      where TPage : SimpleOptionsPage
    {
      if (that == null) throw new ArgumentNullException("that");
      if (optionsSettingsSmartContext == null) throw new ArgumentNullException("optionsSettingsSmartContext");
      TPage page = FactoryComponentContainer.CreateInstance<TPage>(lifetime, parent, lifetime, optionsSettingsSmartContext);
      // Indents add up: an entity at indent 1 on the inner page, embedded with indent 2, lands at
      // 3 on the host. An entity with no recorded indent counts as 0 and lands at 2.
      foreach (var entity in page.OptionEntities)
        that.EmbedOptionEntity(entity, page.OptionIndents.TryGetValue(entity, 0) + indent);
    }

    /// <summary>
    /// The indexer assignment replaces any indent already recorded for the same entity.
    /// </summary>
    private static void EmbedOptionEntity([NotNull] this SimpleOptionsPage that, IOptionEntity entity, int indent)
    {
      that.OptionEntities.Add(entity);
      that.OptionIndents[entity] = indent;
    }

    /// <summary>
    /// Walks depth first, adding each word before its children's words. Empty words are skipped.
    /// Only TreeItemOptionsPageKeyword nodes are descended into.
    /// </summary>
    internal static void TraverseKeyword([NotNull] OptionsPageKeyword keyword, [NotNull] ICollection<string> res)
    {
      string word = keyword.Word;
      if (!word.IsEmpty())
        res.Add(word);

      var treeKeyword = keyword as TreeItemOptionsPageKeyword;

      if (treeKeyword == null)
        return;

      foreach (var child in treeKeyword.Children)
        TraverseKeyword(child, res);
    }
  }
}
