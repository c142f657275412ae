// Stand-in for the vendor platform's PrettyPrinter: builds indented text.
using System;
using System.Text;

namespace JetBrains.Rd.Util
{
  public class PrettyPrinter
  {
    private readonly StringBuilder myBuilder = new StringBuilder();
    private int myIndent;
    private bool myAtLineStart = true;

    public int Step { get; set; } = 2;

    public virtual void Print(string text)
    {
      var lines = (text ?? "").Split('\n');
      for (var i = 0; i < lines.Length; i++)
      {
        if (i > 0) Println();
        if (lines[i].Length == 0) continue;
        if (myAtLineStart) myBuilder.Append(' ', myIndent);
        myBuilder.Append(lines[i]);
        myAtLineStart = false;
      }
    }

    public virtual void Println()
    {
      myBuilder.Append('\n');
      myAtLineStart = true;
    }

    public void Println(string text)
    {
      Print(text);
      Println();
    }

    public PrettyPrinterIndentCookie IndentCookie()
    {
      myIndent += Step;
      return new PrettyPrinterIndentCookie(this);
    }

    public override string ToString() => myBuilder.ToString();

    public readonly struct PrettyPrinterIndentCookie : IDisposable
    {
      private readonly PrettyPrinter myPrinter;

      public PrettyPrinterIndentCookie(PrettyPrinter printer) { myPrinter = printer; }

      public void Dispose() => myPrinter.myIndent -= myPrinter.Step;
    }
  }
}
