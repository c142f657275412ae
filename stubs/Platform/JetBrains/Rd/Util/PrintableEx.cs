// Stand-in for the vendor platform's PrintableEx of Rd.Util: prints any value to a string.
namespace JetBrains.Rd.Util
{
  public static class PrintableEx
  {
    public static string PrintToString<T>(this T value)
    {
      var printer = new PrettyPrinter();
      value.PrintEx(printer);
      return printer.ToString();
    }
  }
}
