/*
 * Describes one environment variable assignment as an immutable value: a required name and an
 * optional value, where null is a legal value. Read and Write send the name as a plain string and
 * the value through a null-aware string serializer, in that order. Equality, hashing, Deconstruct
 * and printing all treat a null value as an ordinary state rather than an error.
 */
#pragma warning disable 108
#pragma warning disable 162
#pragma warning disable 109
#pragma warning disable 1591
#nullable disable

using System;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Threading;
using JetBrains.Core;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public sealed class SetEnvironmentVariableArgs : IPrintable, IEquatable<SetEnvironmentVariableArgs>
  {
    public SetEnvironmentVariableArgs ([NotNull] string variable, [CanBeNull] string value)
    {
      // The name is mandatory; Value is stored as given, null included.
      if (variable == null) throw new ArgumentNullException("variable");
      Variable = variable;
      Value = value;
    }
    
    /// <summary>
    /// Wraps the plain string serializers so that a null Value can be written and read back as
    /// null. Variable uses the plain form because the constructor never lets it be null.
    /// </summary>
    public static CtxReadDelegate<string> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.ReadString);
    public static CtxWriteDelegate<string> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.WriteString);
    
    public static CtxReadDelegate<SetEnvironmentVariableArgs> Read = (ctx, reader) =>
    {
      var variable = reader.ReadString();
      var value = ReadStringNullable(ctx, reader);
      var res =new SetEnvironmentVariableArgs(variable, value);
      return res;
    };
    
    public static CtxWriteDelegate<SetEnvironmentVariableArgs> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Variable);
      WriteStringNullable(ctx, writer, value.Value);
    };
    
    //external entities
    [NotNull] public string Variable {get; private set;}
    [CanBeNull] public string Value {get; private set;}
    
    /// <summary>
    /// Lets callers unpack an instance with syntax like var (name, value) = args.
    /// </summary>
    public void Deconstruct([NotNull] out string variable, [CanBeNull]out string value)
    {
      variable = Variable;
      value = Value;
    }
    
    //equals trait
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((SetEnvironmentVariableArgs) obj);
    }
    
    public bool Equals(SetEnvironmentVariableArgs other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Static Equals handles a null Value on either side, so two null values are equal and null
      // never equals a non-null string.
      return Variable == other.Variable && Equals(Value, other.Value);
    }
    
    //hash code trait
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = (hash * 31) + Variable.GetHashCode();
        // A null Value contributes 0, so a variable named "A" with a null value hashes to
        // "A".GetHashCode() * 31.
        hash = (hash * 31) + (Value != null ? Value.GetHashCode() : 0);
        return hash;
      }
    }
    
    //additionalMembers
    public void Print(PrettyPrinter printer)
    {
      printer.Println("SetEnvironmentVariableArgs (");
      using (printer.IndentCookie())
      {
        printer.Print("variable = "); Variable.PrintEx(printer); printer.Println();
        printer.Print("value = "); Value.PrintEx(printer); printer.Println();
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
