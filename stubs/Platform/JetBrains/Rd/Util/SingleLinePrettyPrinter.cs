// Stand-in for the vendor platform's SingleLinePrettyPrinter: prints on one line.
namespace JetBrains.Rd.Util
{
  public class SingleLinePrettyPrinter : PrettyPrinter
  {
    private bool myPendingSpace;

    public override void Print(string text)
    {
      var line = (text ?? "").Replace('\n', ' ');
      if (line.Length == 0) return;
      if (myPendingSpace) base.Print(" ");
      myPendingSpace = false;
      base.Print(line);
    }

    public override void Println() => myPendingSpace = true;
  }
}
