/*
 * Carries a selectable item as two non-null strings, an id and a display name. It has value
 * equality over both and is serialized as id then name. Print and ToString give an indented or
 * single-line view for diagnostics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rider.PMC.Plugin.Model.Frontend
{
  /// <summary>An item that the console's frontend offers to pick: a package source or a project, by its id and name.</summary>
  public sealed class RdSelectableItem : IPrintable, IEquatable<RdSelectableItem>
  {
    [JetBrains.Annotations.NotNull] public string Id { get; private set; }
    [JetBrains.Annotations.NotNull] public string Name { get; private set; }

    public RdSelectableItem([JetBrains.Annotations.NotNull] string id, [JetBrains.Annotations.NotNull] string name)
    {
      // Both checks run before any assignment, so a failed construction never leaves a half-set
      // item.
      if (id == null) throw new ArgumentNullException("id");
      if (name == null) throw new ArgumentNullException("name");
      Id = id;
      Name = name;
    }

    /// <summary>
    /// Reads id then name, the same order Write uses.
    /// </summary>
    public static CtxReadDelegate<RdSelectableItem> Read = (ctx, reader) =>
    {
      var id = reader.ReadString();
      var name = reader.ReadString();
      return new RdSelectableItem(id, name);
    };

    public static CtxWriteDelegate<RdSelectableItem> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Id);
      writer.Write(value.Name);
    };

    public override bool Equals(object obj) => obj is RdSelectableItem other && Equals(other);
    /// <summary>
    /// Equality needs both strings to match ordinally. For example, ("a","X") and ("a","Y") are not
    /// equal.
    /// </summary>
    public bool Equals(RdSelectableItem other) => other != null && Id == other.Id && Name == other.Name;
    /// <summary>
    /// Combines the same two strings that Equals compares.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(Id, Name);

    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdSelectableItem (");
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("name = "); Name.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
