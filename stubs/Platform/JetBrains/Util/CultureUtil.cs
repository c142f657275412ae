// Stand-in for the vendor platform's CultureUtil: the user interface's culture for a while.
using System;
using System.Globalization;

namespace JetBrains.Util
{
  public static class CultureUtil
  {
    public static readonly CultureInfo English = CultureInfo.GetCultureInfo("en-US");

    /// <summary>The thread's UI culture is the culture until the cookie is disposed.</summary>
    public static IDisposable UseUICulture(CultureInfo culture)
    {
      var previous = CultureInfo.CurrentUICulture;
      CultureInfo.CurrentUICulture = culture;
      return JetBrains.DataFlow.Disposable.CreateAction(() => CultureInfo.CurrentUICulture = previous);
    }
  }
}
