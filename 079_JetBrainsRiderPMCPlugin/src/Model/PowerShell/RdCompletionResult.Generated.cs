/*
 * Completion entry made of three required strings: the text to insert, the text shown in a list,
 * and a tooltip. It is a concrete RdPowerShellOutputType. Value equality and the hash cover all
 * three strings. The Read and Write delegates are declared with new. They hide the base type's
 * static delegates, so RdCompletionResult.Read always returns this concrete type, while
 * RdPowerShellOutputType.Read dispatches polymorphically.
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
  /// <p>Generated from: <i>rd\PowerShell\Model\RdPowerShellOutputType.kt</i></p>
  /// </summary>
  public sealed class RdCompletionResult : RdPowerShellOutputType
  {
    //fields
    [NotNull]
    public string CompletionText {get; private set;}
    [NotNull]
    public string ListItemText {get; private set;}
    [NotNull]
    public string ToolTip {get; private set;}
    //constructors
    public RdCompletionResult([NotNull] string completionText, [NotNull] string listItemText, [NotNull] string toolTip)
    {
      // Each of the three arguments is checked in turn. The first null found throws, naming that
      // parameter, and no property is assigned.
      if (completionText == null) throw new System.ArgumentNullException("completionText");
      if (listItemText == null) throw new System.ArgumentNullException("listItemText");
      if (toolTip == null) throw new System.ArgumentNullException("toolTip");
      CompletionText = completionText;
      ListItemText = listItemText;
      ToolTip = toolTip;
    }
    //methods
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Exact type check, so an instance of another output subtype is never equal to a completion
      // result.
      if (obj.GetType() != GetType()) return false;
      return Equals((RdCompletionResult) obj);
    }
    
    public bool Equals(RdCompletionResult other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // All three strings must match for two results to be equal, for example the same
      // CompletionText but a different ToolTip gives false.
      return 
        Equals(CompletionText, other.CompletionText) && 
        Equals(ListItemText, other.ListItemText) && 
        Equals(ToolTip, other.ToolTip);
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        // The hash is built field by field with a factor of 31. For field hashes a, b and c, the
        // result is (a*31+b)*31+c = 961a+31b+c, wrapping on overflow.
        var hash = 0;
        hash = hash * 31 + CompletionText.GetHashCode();
        hash = hash * 31 + ListItemText.GetHashCode();
        hash = hash * 31 + ToolTip.GetHashCode();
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
      printer.Println("RdCompletionResult (");
      // The three field lines are printed inside the indent. The final parenthesis is printed
      // after the indent is restored.
      using (printer.IndentCookie()) {
        printer.Print("completionText = "); CompletionText.PrintEx(printer); printer.Println();
        printer.Print("listItemText = "); ListItemText.PrintEx(printer); printer.Println();
        printer.Print("toolTip = "); ToolTip.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    //contexts
    //threading
    //serializer.Read
    public static new CtxReadDelegate<RdCompletionResult> Read = (ctx, reader) =>
    {
      // Fields are read in the order CompletionText, ListItemText, ToolTip. This must match Write
      // exactly, because the strings carry no field names on the wire.
      var completionText = reader.ReadString();
      var listItemText = reader.ReadString();
      var toolTip = reader.ReadString();
      var _result = new RdCompletionResult(completionText, listItemText, toolTip);
      return _result;
    };
    
    //serializer.Write
    public static new CtxWriteDelegate<RdCompletionResult> Write = (ctx, writer, value) =>
    {
      // Same order as Read. Adding or moving a field requires changing both delegates together.
      writer.Write(value.CompletionText);
      writer.Write(value.ListItemText);
      writer.Write(value.ToolTip);
    };
    
    //virtual serializers
    //custom serializers
  }
}
