// Stand-in for the vendor platform's removal of a menu text's mnemonic mark ("&"; "&&" is a plain "&").

namespace JetBrains.Application.UI.Controls.JetPopupMenu.Detail
{
  public static class MnemonicStringEx
  {
    public static string RemoveMnemonicMark(this string text) =>
      text?.Replace("&&", "\u0000").Replace("&", "").Replace("\u0000", "&");
  }
}
