// Stand-in for the vendor platform's PrintableEx of Rd.Util: prints any value to a PrettyPrinter
// or to a string, for code outside the JetBrains namespaces (code inside them finds the same
// PrintEx in the root namespace's PrintableEx first).
namespace JetBrains.Rd.Util
{
  public static class PrintableEx
  {
    public static void PrintEx<T>(this T value, PrettyPrinter printer) => JetBrains.PrintableEx.PrintEx(value, printer);

    public static string PrintToString<T>(this T value)
    {
      var printer = new PrettyPrinter();
      JetBrains.PrintableEx.PrintEx(value, printer);
      return printer.ToString();
    }
  }
}
