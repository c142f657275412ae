// Stand-in for the vendor platform's XmlDocPresenterUtil: how a documentation presents the members it
// names, and a text escaped for its markup.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Psi.Util
{
  public static class XmlDocPresenterUtil
  {
    public static readonly DeclaredElementPresenterStyle MemberPresentationStyle =
      new DeclaredElementPresenterStyle { ShowName = NameStyle.ShortName, ShowParameterTypes = true };

    public static string EscapeHtmlString(string text) => System.Net.WebUtility.HtmlEncode(text);
  }
}
