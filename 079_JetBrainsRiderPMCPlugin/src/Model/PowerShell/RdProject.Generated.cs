/*
 * Carries a project id between the IDE and the console as one of the PowerShell output types. Read
 * and Write move only the int Id, and equality and hashing go by that id alone. Print gives a
 * nested text form, which ToString flattens onto one line.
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

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  /// <summary>A project that a cmdlet writes, by the id under which the IDE knows it.</summary>
  public sealed class RdProject : RdPowerShellOutputType, IPrintable, IEquatable<RdProject>
  {
    public int Id { get; private set; }

    public RdProject(int id)
    {
      Id = id;
    }

    /// <summary>
    /// The new modifier hides the base type's static Read and Write, so code that names RdProject
    /// gets this int-only serializer.
    /// </summary>
    public new static CtxReadDelegate<RdProject> Read = (ctx, reader) => new RdProject(reader.ReadInt());
    public new static CtxWriteDelegate<RdProject> Write = (ctx, writer, value) => writer.Write(value.Id);

    public override bool Equals(object obj) => obj is RdProject other && Equals(other);
    public bool Equals(RdProject other) => other != null && Id == other.Id;
    public override int GetHashCode() => Id.GetHashCode();

    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdProject (");
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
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
