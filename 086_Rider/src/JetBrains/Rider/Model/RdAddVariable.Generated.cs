/*
 * Carries a request to add a variable to a project identified by an integer ProjectId, with a
 * required Name and an optional DefaultValue. Unlike the database-reference types it has no base
 * class. It implements IEquatable directly and adds a Deconstruct so callers can unpack it with
 * tuple syntax. Read and Write handle projectId, name and defaultValue in that order, the last
 * through a null-aware string serializer.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Core;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;


// MelbeTra disable all
// @formatter:off

#nullable enable

// MelbeTra disable RedundantNameQualifier

#pragma warning disable 8625
namespace JetBrains.Rider.Model
{
  public sealed class RdAddVariable : IPrintable, IEquatable<RdAddVariable>
  {
    public int ProjectId { get; private set; }
    [NotNull]
    public string Name { get; private set; }
    [CanBeNull]
    public string DefaultValue { get; private set; }
    
    public RdAddVariable(int projectId, [NotNull] string name, [CanBeNull] string defaultValue)
    {
      // Only Name is guarded. DefaultValue may be null, and Equals, GetHashCode and Write each
      // handle that case.
      if (name == null) throw new System.ArgumentNullException("name");
      
      ProjectId = projectId;
      Name = name;
      DefaultValue = defaultValue;
    }
    
    public void Deconstruct(out int projectId, [NotNull] out string name, [CanBeNull] out string defaultValue)
    {
      projectId = ProjectId;
      name = Name;
      defaultValue = DefaultValue;
    }
    
    public override bool Equals(object? obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      
      return Equals((RdAddVariable)obj);
    }
    [Pure]public bool Equals(RdAddVariable? other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      return
        ProjectId == other.ProjectId && Name == other.Name && Equals(DefaultValue, other.DefaultValue);
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        // Worked example with ProjectId 2, Name hash h and no default value: the steps give 2,
        // then 62+h, then (62+h)*31+0 = 1922+31h, wrapping on overflow.
        var hash = 0;
        hash = (hash*31) + ProjectId.GetHashCode();
        hash = (hash*31) + Name.GetHashCode();
        hash = (hash*31) + (DefaultValue != null ? DefaultValue.GetHashCode() : 0);
        return hash;
      }
    }
    
    
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdAddVariable (");
      using (printer.IndentCookie())
      {
        printer.Print("projectId = "); ProjectId.PrintEx(printer); printer.Println();
        printer.Print("name = "); Name.PrintEx(printer); printer.Println();
        printer.Print("defaultValue = "); DefaultValue.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    
    public static CtxReadDelegate<RdAddVariable> Read = (ctx, reader) =>
    {
      int projectId = reader.ReadInt();
      // Name uses the plain string reader, while the default value goes through
      // ReadStringNullable, since only the default may be null.
      string name = reader.ReadString();
      string? defaultValue = ReadStringNullable(ctx, reader);
      return new RdAddVariable(projectId, name, defaultValue);
    };
    public static CtxReadDelegate<string> ReadStringNullable = SerializersEx.NullableClass<string>(Serializers.ReadString);
    public static CtxWriteDelegate<RdAddVariable> Write = (ctx, writer, value) =>
    {
      writer.Write(value.ProjectId);
      writer.Write(value.Name);
      WriteStringNullable(ctx, writer, value.DefaultValue);
    };
    public static CtxWriteDelegate<string> WriteStringNullable = SerializersEx.NullableClass<string>(Serializers.WriteString);
  }
}
