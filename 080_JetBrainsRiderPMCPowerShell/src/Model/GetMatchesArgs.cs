/*
 * Bundles a list of names with one name to match and gives the pair value semantics. Equality
 * compares the lists element by element in order, and the hash uses the list's content hash rather
 * than its reference. Deconstruct lets callers unpack the pair with tuple syntax. Serialization
 * writes the list through a list serializer built from the string serializer and then writes the
 * single string, and Read restores them in that order.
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
  /// <br/>struct
  /// <br/>
  /// <br/><tt>class GetMatchesArgs {
  /// <br/>    field names: List of string
  /// <br/>    field nameToMatch: string
  /// <br/>}
  /// </tt>
  /// </summary>
  public sealed class GetMatchesArgs : IPrintable, IEquatable<GetMatchesArgs>
  {
    [NotNull]
    public List<string> Names { get; private set; }
    [NotNull]
    public string NameToMatch { get; private set; }

    /// <summary>
    /// The list is stored by reference, not copied, so later changes to the caller's list change
    /// this object's equality and hash code.
    /// </summary>
    public GetMatchesArgs([NotNull] List<string> names, [NotNull] string nameToMatch)
    {
      if (names == null) throw new System.ArgumentNullException("names");
      if (nameToMatch == null) throw new System.ArgumentNullException("nameToMatch");
      Names = names;
      NameToMatch = nameToMatch;
    }

    public void Deconstruct([NotNull] out List<string> names, [NotNull] out string nameToMatch)
    {
      names = Names;
      nameToMatch = NameToMatch;
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      if (ReferenceEquals(this, obj))
        return true;
      if (obj.GetType() != GetType())
        return false;
      return Equals((GetMatchesArgs) obj);
    }

    public bool Equals(GetMatchesArgs other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // SequenceEqual is order-sensitive: ["a","b"] and ["b","a"] are different, while two empty
      // lists are equal.
      return Names.SequenceEqual(other.Names) && NameToMatch == other.NameToMatch;
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // ContentHashCode hashes the list by its contents, which keeps the hash consistent with
        // the SequenceEqual check in Equals.
        hash = (hash * 31) + Names.ContentHashCode();
        hash = (hash * 31) + NameToMatch.GetHashCode();
        return hash;
      }
    }

    public void Print(PrettyPrinter printer)
    {
      printer.Println("GetMatchesArgs (");
      using (printer.IndentCookie())
      {
        printer.Print("names = "); Names.PrintEx(printer); printer.Println();
        printer.Print("nameToMatch = "); NameToMatch.PrintEx(printer); printer.Println();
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
    /// Composes the per-string reader into a reader for a whole List&lt;string&gt;. Read below
    /// calls it for Names before it reads NameToMatch.
    /// </summary>
    public static CtxReadDelegate<List<string>> ReadStringList = SerializersEx.List<string>(Serializers.ReadString);
    public static CtxReadDelegate<GetMatchesArgs> Read = (ctx, reader) =>
    {
      var names = ReadStringList(ctx, reader);
      var nameToMatch = ((string) reader.ReadString());
      var _result = new GetMatchesArgs(names, nameToMatch);
      return _result;
    };

    public static CtxWriteDelegate<List<string>> WriteStringList = SerializersEx.List<string>(Serializers.WriteString);
    public static CtxWriteDelegate<GetMatchesArgs> Write = (ctx, writer, value) =>
    {
      WriteStringList(ctx, writer, value.Names);
      writer.Write(value.NameToMatch);
    };
  }
}
