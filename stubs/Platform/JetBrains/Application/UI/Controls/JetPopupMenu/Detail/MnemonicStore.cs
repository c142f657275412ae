// Stand-in for the vendor platform's MnemonicStore: the mnemonic marks (an underscore or ampersand before the letter) of menu texts.
using System.Text.RegularExpressions;
using JetBrains.UI.RichText;

namespace JetBrains.Application.UI.Controls.JetPopupMenu.Detail
{
  public static class MnemonicStore
  {
    /// <summary>The text without its mnemonic mark; a doubled mark stands for the mark's character itself.</summary>
    public static RichText RemoveMnemonicMark(string text) => new RichText(Regex.Replace(text, "([_&])([_&]?)", match => match.Groups[2].Value));
  }
}
