/*
 * One-string output value whose single property is named XmlString. It is one of the concrete
 * subtypes of RdPowerShellOutputType. Equality and the hash depend only on that string. Read and
 * Write send just that string.
 */
using JetBrains.Collections;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Rd.Reflection;
using JetBrains.Threading;
using JetBrains.Rider.PMC.Plugin;
using JetBrains.Rider.PMC.Plugin.Model;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using System;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  /// <summary>
  /// <p>Generated from: <i>rd\pmc\Model\RdAssemblyBinding.kt</i></p>
  /// </summary>
  public sealed class RdAssemblyBinding : RdPowerShellOutputType
  {
    //fields
    [NotNull]
    public string XmlString {get; private set;}
    //constructors
    public RdAssemblyBinding([NotNull] string xmlString)
    {
      // The string is required, and null throws ArgumentNullException.
      if (xmlString == null) throw new System.ArgumentNullException("xmlString");
      XmlString = xmlString;
    }
    //methods
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // The exact-type check means no other RdPowerShellOutputType subtype is ever equal to this
      // one, even one with matching text.
      if (obj.GetType() != GetType()) return false;
      return Equals((RdAssemblyBinding) obj);
    }
    
    public bool Equals(RdAssemblyBinding other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      return 
        Equals(XmlString, other.XmlString);
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // With one field, the result is 0*31 plus the string's hash, so it equals
        // XmlString.GetHashCode() itself.
        hash = hash * 31 + XmlString.GetHashCode();
        return hash;
      }
    }
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdAssemblyBinding (");
      // The indent applies only to the field line. The closing parenthesis is printed after the
      // using block restores the level.
      using (printer.IndentCookie()) {
        printer.Print("xmlString = "); XmlString.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    //contexts
    //threading
    //serializer.Read
    public static CtxReadDelegate<RdAssemblyBinding> Read = (ctx, reader) =>
    {
      // The wire format is a single string, so any field added here must also be added to Write at
      // the same position.
      var xmlString = reader.ReadString();
      var _result = new RdAssemblyBinding(xmlString);
      return _result;
    };
    
    //serializer.Write
    public static CtxWriteDelegate<RdAssemblyBinding> Write = (ctx, writer, value) =>
    {
      writer.Write(value.XmlString);
    };
    
    //virtual serializers
    //custom serializers
  }
}
