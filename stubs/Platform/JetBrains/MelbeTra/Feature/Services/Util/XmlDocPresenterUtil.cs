// Stand-in for the vendor platform's XmlDocPresenterUtil: how a documentation presents the members it names.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Util
{
  public static class XmlDocPresenterUtil
  {
    public static readonly DeclaredElementPresenterStyle MemberPresentationStyle =
      new DeclaredElementPresenterStyle { ShowName = NameStyle.ShortName, ShowParameterTypes = true };
  }
}
