/*
 * Immutable pair of an integer index and a non-null name, with value equality over both fields and
 * a labelled text form. Static Read and Write delegates move it through an Rd stream as an int
 * followed by a string. Write and Read must keep the same field order, because the stream carries
 * no field labels.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Model.Unity
{
  public sealed class ProfilerThread : JetBrains.Rd.Base.IPrintable, System.IEquatable<ProfilerThread>
  {
    public int Index {get; private set;}
    [JetBrains.Annotations.NotNull] public string Name {get; private set;}

    public ProfilerThread(int index, [JetBrains.Annotations.NotNull] string name)
    {
      // The null check keeps Name non-null, which Equals and GetHashCode rely on, and it also
      // applies to instances built by Read.
      if (name == null) throw new System.ArgumentNullException("name");
      Index = index;
      Name = name;
    }

    public void Deconstruct(out int index, [JetBrains.Annotations.NotNull] out string name)
    {
      index = Index;
      name = Name;
    }
    override public bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((ProfilerThread) obj);
    }

    public bool Equals(ProfilerThread other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Name is compared with string ==, so the match is by content and is ordinal and
      // case-sensitive.
      return Index == other.Index && Name == other.Name;
    }

    override public int GetHashCode()
    {
      unchecked
      {
        int __r = 0;
        __r = __r * 31 + Index.GetHashCode();
        // With Index 2 the hash is (0*31+2)*31 plus Name's hash, that is 62 plus the string hash.
        // Inside unchecked, overflow wraps instead of throwing.
        __r = __r * 31 + Name.GetHashCode();
        return __r;
      }
    }

    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("ProfilerThread (");
      using (printer.IndentCookie()) {
        printer.Print("index = "); Index.PrintEx(printer); printer.Println();
        printer.Print("name = "); Name.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    override public string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    public static JetBrains.Rd.CtxReadDelegate<ProfilerThread> Read = (ctx, reader) =>
    {
      var index = reader.ReadInt();
      var name = reader.ReadString();
      return new ProfilerThread(index, name);
    };

    public static JetBrains.Rd.CtxWriteDelegate<ProfilerThread> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Index);
      writer.Write(value.Name);
    };
  }
}
