/*
 * Immutable pair of strings, a label and a help message, that is sent over the Rd protocol.
 * Equality and the hash are computed from both strings. ToString prints the same text as Print, on
 * a single-line printer. The static Read and Write delegates put the label first and the help
 * message second, so the two delegates must keep the same field order.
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
  /// <p>Generated from: <i>rd\PowerShell\Model\PowerShellPromptChoice.kt</i></p>
  /// </summary>
  public sealed class PowerShellPromptChoice : IPrintable, IEquatable<PowerShellPromptChoice>
  {
    //fields
    [NotNull]
    public string Label {get; private set;}
    [NotNull]
    public string HelpMessage {get; private set;}
    //constructors
    public PowerShellPromptChoice([NotNull] string label, [NotNull] string helpMessage)
    {
      // Both strings are required. A null in either one throws before any property is set, so
      // GetHashCode can call GetHashCode on both without checking for null.
      if (label == null) throw new System.ArgumentNullException("label");
      if (helpMessage == null) throw new System.ArgumentNullException("helpMessage");
      Label = label;
      HelpMessage = helpMessage;
    }
    //deconstruct
    public void Deconstruct([NotNull] out string label, [NotNull] out string helpMessage)
    {
      label = Label;
      helpMessage = HelpMessage;
    }
    
    //methods
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Compares exact runtime types, so only another PowerShellPromptChoice can be equal, and the
      // cast below cannot fail.
      if (obj.GetType() != GetType()) return false;
      return Equals((PowerShellPromptChoice) obj);
    }
    
    public bool Equals(PowerShellPromptChoice other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // The static object.Equals on two strings compares their characters ordinally and is
      // case-sensitive.
      return 
        Equals(Label, other.Label) && 
        Equals(HelpMessage, other.HelpMessage);
    }
    
    public override int GetHashCode()
    {
      // Unchecked makes overflow wrap instead of throwing. With a label hash of 2 and a help hash
      // of 5, the result is (0*31+2)*31+5 = 67.
      unchecked
      {
        var hash = 0;
        hash = hash * 31 + Label.GetHashCode();
        hash = hash * 31 + HelpMessage.GetHashCode();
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
      printer.Println("PowerShellPromptChoice (");
      // The using block ends the indent before the closing parenthesis is printed.
      using (printer.IndentCookie()) {
        printer.Print("label = "); Label.PrintEx(printer); printer.Println();
        printer.Print("helpMessage = "); HelpMessage.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    //contexts
    //threading
    //serializer.Read
    public static CtxReadDelegate<PowerShellPromptChoice> Read = (ctx, reader) =>
    {
      // Strings are read in the same order that Write emits them. Reordering only one of the two
      // delegates would swap the label and the help message on the receiving side.
      var label = reader.ReadString();
      var helpMessage = reader.ReadString();
      // The value goes through the constructor, so the constructor's null checks also apply to
      // values read from the wire.
      var _result = new PowerShellPromptChoice(label, helpMessage);
      return _result;
    };
    
    //serializer.Write
    public static CtxWriteDelegate<PowerShellPromptChoice> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Label);
      writer.Write(value.HelpMessage);
    };
    
    //virtual serializers
    //custom serializers
  }
}
