/*
 * Builds the ReSpeller options page under Tools, with a general section, a visibility section and
 * a user words editor. Each checkbox is bound through a lambda to one boolean settings key and
 * reads and writes through the page's settings context. The user words editor starts from the
 * stored ignored words. It writes the whole parsed word set back on every text change for as long
 * as the page lifetime lasts.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Calculated.Interface;
using JetBrains.Application.UI.Automation;
using JetBrains.Application.UI.Controls;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Features.ReSpeller.Icons;
using JetBrains.MelbeTra.Features.ReSpeller.Resources;
using JetBrains.MelbeTra.Features.ReSpeller.Settings;
using JetBrains.Util;
using JetBrains.Annotations;
using JetBrains.MelbeTra.Features.ReSpeller.SpellEngine;

namespace JetBrains.Rider.Backend.Features.ReSpeller
{
  [OptionsPage(SpellingScopeSettingsPageId, "ReSpeller", typeof(ReSpellerThemedIcons.ReSpellerIcon), ParentId = "Tools", Sequence = 100.0, HelpKeyword = "Settings_ReSpeller", NameResourceType = typeof(Strings), NameResourceName = nameof(Strings.ReSpellerOptionPageTitle))]
  public class SpellingScopeSettingsPage : BeSimpleOptionsPage
  {
    /// <summary>
    /// This is the page id in the attribute above. ConfigureDictionariesBulbItem opens the dialog
    /// using the same literal string, so the two values must match.
    /// </summary>
    public const string SpellingScopeSettingsPageId = "SpellingScopeSettings";
    public SpellingScopeSettingsPage(Lifetime lifetime, [NotNull] OptionsPageContext optionsPageContext, [NotNull] OptionsSettingsSmartContext optionsSettingsSmartContext, ICalculatedSettingsSchema calculatedSettingsSchema) : base(lifetime, optionsPageContext, optionsSettingsSmartContext, false)
    {
      AddHeader(Strings.General_Header_Text);
      // The master switch comes from GrammarAndSpellingSettingsAccessor, while every other
      // checkbox on the page uses SpellCheckingScopeSettingsAccessor.
      AddBoolOption((GrammarAndSpellingSettingsAccessor key) => key.Enabled, Strings.EnableReSpeller_BoolOption_Text, valueModifiesWholeSettingsSet: false, calculatedSettingsSchema: calculatedSettingsSchema);
      AddBoolOption((SpellCheckingScopeSettingsAccessor key) => key.CheckLocals, Strings.CheckLocals_BoolOption_Text, valueModifiesWholeSettingsSet: false, calculatedSettingsSchema: calculatedSettingsSchema);
      AddBoolOption((SpellCheckingScopeSettingsAccessor key) => key.CheckInheritedMembers, Strings.CheckInheritedMembers_BoolOption_Text, valueModifiesWholeSettingsSet: false, calculatedSettingsSchema: calculatedSettingsSchema);
      AddBoolOption((SpellCheckingScopeSettingsAccessor key) => key.CheckVerbatimStrings, Strings.CheckVerbatimStringsStartingWith_BoolOption_Text, valueModifiesWholeSettingsSet: false, calculatedSettingsSchema: calculatedSettingsSchema);
      AddBoolOption((SpellCheckingScopeSettingsAccessor key) => key.CheckNonLocalizableStrings, Strings.CheckNonLocalizableStrings_BoolOption_Text, valueModifiesWholeSettingsSet: false, calculatedSettingsSchema: calculatedSettingsSchema);
      AddBoolOption((SpellCheckingScopeSettingsAccessor key) => key.DocCommentsUseMemberModifiers, Strings.CheckDocCommentsAccordingToVisibility_BoolOption_Text, valueModifiesWholeSettingsSet: false, calculatedSettingsSchema: calculatedSettingsSchema);
      AddHeader(Strings.VisibilityOptionsMarkedMembersWillBe_Header_Text);
      // There is one boolean key per access level, from private through protected internal.
      AddBoolOption((SpellCheckingScopeSettingsAccessor key) => key.CheckPrivate, Strings.Private_BoolOption_Text, valueModifiesWholeSettingsSet: false, calculatedSettingsSchema: calculatedSettingsSchema);
      AddBoolOption((SpellCheckingScopeSettingsAccessor key) => key.CheckPublic, Strings.Public_BoolOption_Text, valueModifiesWholeSettingsSet: false, calculatedSettingsSchema: calculatedSettingsSchema);
      AddBoolOption((SpellCheckingScopeSettingsAccessor key) => key.CheckProtected, Strings.Protected_BoolOption_Text, valueModifiesWholeSettingsSet: false, calculatedSettingsSchema: calculatedSettingsSchema);
      AddBoolOption((SpellCheckingScopeSettingsAccessor key) => key.CheckInternal, Strings.Internal_BoolOption_Text, valueModifiesWholeSettingsSet: false, calculatedSettingsSchema: calculatedSettingsSchema);
      AddBoolOption((SpellCheckingScopeSettingsAccessor key) => key.CheckProtectedInternal, Strings.ProtectedInternal_BoolOption_Text, valueModifiesWholeSettingsSet: false, calculatedSettingsSchema: calculatedSettingsSchema);

      AddHeader(Strings.UserWords_Header_Text);
      // The stored ignored words are shown one per line as the editor's starting text.
      var textControl = BeControls.GetTextControl(string.Join("\n", SpellCheckingSettingsUtil.GetIgnoredWords(optionsSettingsSmartContext)), false, null);
      // The subscription is bound to the page lifetime, so edits stop being written once that
      // lifetime ends.
      textControl.Text.Advise(lifetime, text =>
      {
        // Only parts the splitter marks as words are kept, and the set collapses repeats. For
        // example, if the lines foo, bar and foo split into the word parts foo, bar and foo, the
        // set holds foo and bar. Separators and punctuation parts are dropped.
        var words = new HashSet<string>(TextSplitter.Split(text).Where(x => x.Type == TextPartType.Word).Select(x => x.Text));
        // Each edit passes the complete current set of words, not just the change.
        SpellCheckingSettingsUtil.SetIgnoredWords(optionsSettingsSmartContext, words);
      });
      AddControl(textControl);
    }
  }
}
