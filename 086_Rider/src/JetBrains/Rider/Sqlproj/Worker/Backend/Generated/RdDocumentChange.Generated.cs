/*
 * Immutable value pairing a file path with its text, passed by value over the protocol rather than
 * bound. Read and Write handle the two strings in the same order, path then text, and carry no
 * RdId. Equality and hashing cover both fields, so two changes with the same path and text compare
 * equal.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
  /// <summary>
  /// <p>Represent a change in a source code file</p>
  /// <br/>
  /// <br/>Namespace: JetBrains.Rider.Sqlproj.Worker.Backend.Generated
  /// <br/>This is auto-generated file. All changes will be lost on next "Generate" invocation.
  /// </summary>
  public sealed class RdDocumentChange : JetBrains.Rd.Base.IPrintable, System.IEquatable<RdDocumentChange>
  {
    [JetBrains.Annotations.NotNull]
    public string Path { get; private set; }
    
    [JetBrains.Annotations.NotNull]
    public string Text { get; private set; }
    
    /// <summary>
    /// <p>Represent a change in a source code file</p>
    /// </summary>
    public RdDocumentChange([JetBrains.Annotations.NotNull]string path, [JetBrains.Annotations.NotNull]string text)
    {
      // After construction both fields are non-null, which Equals and GetHashCode rely on; Read
      // also goes through this constructor, so a null string from the reader throws here.
      if (path == null) throw new System.ArgumentNullException("path");
      if (text == null) throw new System.ArgumentNullException("text");
      Path = path;
      Text = text;
    }
    
    /// <summary>
    /// Enables positional deconstruction, for example var (path, text) = change;.
    /// </summary>
    public void Deconstruct([JetBrains.Annotations.NotNull]out string path, [JetBrains.Annotations.NotNull]out string text)
    {
      path = Path;
      text = Text;
    }
    
    #region Serializer
    
    public static JetBrains.Rd.CtxReadDelegate<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdDocumentChange> Read = (ctx, reader) => 
    {
      // Read order must mirror Write: path first, then text.
      string path = reader.ReadString();
      string text = reader.ReadString();
      return new JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdDocumentChange(path, text);
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdDocumentChange> Write = (ctx, writer, value) => 
    {
      writer.Write(value.Path);
      writer.Write(value.Text);
    };
    #endregion
    
    #region Equals
    
    /// <inheritdoc />
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Exact type comparison means an object of any other type is never equal, even when its
      // fields match.
      if (obj.GetType() != GetType()) return false;
      return Equals((RdDocumentChange)obj);
    }
    
    public bool Equals(RdDocumentChange other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // String == compares ordinally and case-sensitively, so two paths that differ only in case
      // count as different changes.
      return Path == other.Path && Text == other.Text;
    }
    
    /// <inheritdoc />
    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 0;
        // Result is Path hash times 31 plus Text hash: with hashes 2 and 5, the steps give 0*31+2
        // = 2, then 2*31+5 = 67; unchecked lets large values wrap instead of throwing.
        hash = hash * 31 + Path.GetHashCode();
        hash = hash * 31 + Text.GetHashCode();
        return hash;
      }
    }
    #endregion
    
    #region Primary methods
    
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdDocumentChange (");
      using (printer.IndentCookie())
      {
        printer.Print("path = "); Path.PrintEx(printer); printer.Println();
        printer.Print("text = "); Text.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    #endregion
  }
}
