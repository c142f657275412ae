/*
 * Holds the arguments of a project lookup: a non-null list of project names and an all flag.
 * Equality compares the name lists element by element in order, and the hash uses the list's
 * content hash. Two separately built lists holding the same names therefore give equal objects.
 * Read decodes the list through a composed string-list reader and then reads the flag, and Write
 * emits them in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rider.PMC.PowerShell.Model
{
  /// <summary>
  /// <br/>Corresponds to Get-Project <see href="https://docs.microsoft.com/en-us/nuget/reference/powershell-reference/get-project"/>
  /// <br/>
  /// <br/><tt>class GetProjectInputData : PowerShellInputData {
  /// <br/>    field name: List of string
  /// <br/>    field all: bool
  /// <br/>}
  /// </tt>
  /// </summary>
  public sealed class GetProjectInputData : PowerShellInputData
  {
    [NotNull]
    public List<string> Name { get; private set; }
    public bool All { get; private set; }

    /// <summary>
    /// The name list is kept by reference, so adding or removing names afterwards changes this
    /// object's equality and hash. An empty list is accepted.
    /// </summary>
    public GetProjectInputData([NotNull] List<string> name, bool all)
    {
      if (name == null) throw new System.ArgumentNullException("name");
      Name = name;
      All = all;
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      if (ReferenceEquals(this, obj))
        return true;
      if (obj.GetType() != GetType())
        return false;
      return Equals((GetProjectInputData) obj);
    }

    public bool Equals(GetProjectInputData other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return Name.SequenceEqual(other.Name) && All == other.All;
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // The list's content hash comes first, then the flag adds 1 for true or 0 for false. With
        // list hash L and All true, the result is L*31 + 1.
        hash = (hash * 31) + Name.ContentHashCode();
        hash = (hash * 31) + All.GetHashCode();
        return hash;
      }
    }

    public void Print(PrettyPrinter printer)
    {
      printer.Println("GetProjectInputData (");
      using (printer.IndentCookie())
      {
        printer.Print("name = "); Name.PrintEx(printer); printer.Println();
        printer.Print("all = "); All.PrintEx(printer); printer.Println();
      }

      printer.Print(")");
    }

    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    /// <summary>
    /// Builds a List&lt;string&gt; reader from the single-string reader, and Read calls it before
    /// it reads the bool.
    /// </summary>
    public static CtxReadDelegate<List<string>> ReadStringList = SerializersEx.List<string>(Serializers.ReadString);
    public static CtxReadDelegate<GetProjectInputData> Read = (ctx, reader) =>
    {
      var name = ReadStringList(ctx, reader);
      var all = reader.ReadBool();
      var _result = new GetProjectInputData(name, all);
      return _result;
    };

    public static CtxWriteDelegate<List<string>> WriteStringList = SerializersEx.List<string>(Serializers.WriteString);
    public static CtxWriteDelegate<GetProjectInputData> Write = (ctx, writer, value) =>
    {
      WriteStringList(ctx, writer, value.Name);
      writer.Write(value.All);
    };
  }
}
