// Stand-in for the vendor platform's PrintEx as the generated models call it without importing
// JetBrains.Rd.Util: the same extension, found from every JetBrains.* namespace.
namespace JetBrains
{
  public static class PrintableEx
  {
    public static void PrintEx<T>(this T value, Rd.Util.PrettyPrinter printer) => Rd.Util.PrintableEx.PrintEx(value, printer);
  }
}
