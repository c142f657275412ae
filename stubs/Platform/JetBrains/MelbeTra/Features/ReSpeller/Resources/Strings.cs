// Stand-in for the vendor platform's Strings of the spell checker: each key's text is its own name.

namespace JetBrains.MelbeTra.Features.ReSpeller.Resources
{
  /// <summary>
  /// Each property evaluates nameof on read, so renaming a property changes its text and no
  /// resource lookup or culture takes part.
  /// </summary>
  public static class Strings
  {
    public static string ConfigureDictionaries_Text => nameof(ConfigureDictionaries_Text);
    public static string ReSpellerOptionPageTitle => nameof(ReSpellerOptionPageTitle);
    public static string General_Header_Text => nameof(General_Header_Text);
    public static string EnableReSpeller_BoolOption_Text => nameof(EnableReSpeller_BoolOption_Text);
    public static string CheckLocals_BoolOption_Text => nameof(CheckLocals_BoolOption_Text);
    public static string CheckInheritedMembers_BoolOption_Text => nameof(CheckInheritedMembers_BoolOption_Text);
    public static string CheckVerbatimStringsStartingWith_BoolOption_Text => nameof(CheckVerbatimStringsStartingWith_BoolOption_Text);
    public static string CheckNonLocalizableStrings_BoolOption_Text => nameof(CheckNonLocalizableStrings_BoolOption_Text);
    public static string CheckDocCommentsAccordingToVisibility_BoolOption_Text => nameof(CheckDocCommentsAccordingToVisibility_BoolOption_Text);
    public static string VisibilityOptionsMarkedMembersWillBe_Header_Text => nameof(VisibilityOptionsMarkedMembersWillBe_Header_Text);
    public static string Private_BoolOption_Text => nameof(Private_BoolOption_Text);
    public static string Public_BoolOption_Text => nameof(Public_BoolOption_Text);
    public static string Protected_BoolOption_Text => nameof(Protected_BoolOption_Text);
    public static string Internal_BoolOption_Text => nameof(Internal_BoolOption_Text);
    public static string ProtectedInternal_BoolOption_Text => nameof(ProtectedInternal_BoolOption_Text);
    public static string UserWords_Header_Text => nameof(UserWords_Header_Text);
  }
}
