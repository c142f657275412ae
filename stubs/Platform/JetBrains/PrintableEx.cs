// Stand-in for the vendor platform's PrintableEx: prints any value to a PrettyPrinter. It is in
// the root namespace, where code in every namespace below it finds it.
using System.Collections;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;

namespace JetBrains
{
  public static class PrintableEx
  {
    public static void PrintEx<T>(this T value, PrettyPrinter printer)
    {
      switch (value)
      {
        case null:
          printer.Print("<null>");
          break;
        case IPrintable printable:
          printable.Print(printer);
          break;
        case string text:
          printer.Print("\"" + text + "\"");
          break;
        case IEnumerable items:
          printer.Print("[");
          using (printer.IndentCookie())
          {
            var any = false;
            foreach (var item in items)
            {
              printer.Println();
              item.PrintEx(printer);
              any = true;
            }
            if (any) printer.Println();
          }
          printer.Print("]");
          break;
        default:
          printer.Print(value.ToString());
          break;
      }
    }
  }
}
