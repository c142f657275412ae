// Stand-in for the vendor platform's IPrintable: a value that prints itself to a PrettyPrinter.
using JetBrains.Rd.Util;

namespace JetBrains.Rd.Base
{
  public interface IPrintable
  {
    void Print(PrettyPrinter printer);
  }
}
