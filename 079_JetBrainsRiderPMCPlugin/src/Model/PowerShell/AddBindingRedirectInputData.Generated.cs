/*
 * Holds the list of project names passed as input for adding binding redirects, and gives it value
 * equality, printing and rd wire serialization. Write emits the list with WriteStringList and Read
 * rebuilds it with ReadStringList, so any new field must be added to both in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using Cookie = JetBrains.Rd.Util.PrettyPrinter.PrettyPrinterIndentCookie;
namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public sealed class AddBindingRedirectInputData : PowerShellInputData
  {
    [NotNull]
    public List<string> ProjectName { get; private set; }
    
    /// <summary>
    /// A null list is rejected here. The reference is stored as passed, not copied, so later
    /// changes by the caller show up in ProjectName, equality and the hash.
    /// </summary>
    public AddBindingRedirectInputData([NotNull] List<string> projectName)
    {
      if (projectName == null) throw new System.ArgumentNullException("projectName");
      ProjectName = projectName;
    }
    
    
    
    
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Requires the exact same runtime type before the typed comparison, so the cast on the next
      // line cannot fail.
      if (obj.GetType() != GetType()) return false;
      return Equals((AddBindingRedirectInputData) obj);
    }
    
    public bool Equals(AddBindingRedirectInputData other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // SequenceEqual is order-sensitive: ["A","B"] and ["B","A"] are not equal.
      return 
        ProjectName.SequenceEqual(other.ProjectName);
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // With one field and a start of 0, the result is just the list's content hash (0*31 + h =
        // h).
        hash = hash * 31 + ProjectName.ContentHashCode();
        return hash;
      }
    }
    
    
    public void Print(PrettyPrinter printer)
    {
      printer.Println("AddBindingRedirectInputData (");
      using (printer.IndentCookie()) 
      {
        printer.Print("projectName = "); ProjectName.PrintEx(printer); printer.Println();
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
    /// The lambda reads ReadStringList when it is invoked, not when it is created, so declaring
    /// that field further down does not leave it null here.
    /// </summary>
    public static CtxReadDelegate<AddBindingRedirectInputData> Read = (ctx, reader) =>
    {
      var _projectName = ReadStringList(ctx, reader);
      return new AddBindingRedirectInputData(_projectName);
    };
    
    public static CtxReadDelegate<List<string>> ReadStringList = JetBrains.Rd.Impl.SerializersEx.List(Rd.Impl.Serializers.ReadString);
    
    public static CtxWriteDelegate<AddBindingRedirectInputData> Write = (ctx, writer, value) =>
    {
      WriteStringList(ctx, writer, value.ProjectName);
    };
    
    public static CtxWriteDelegate<List<string>> WriteStringList = JetBrains.Rd.Impl.SerializersEx.List(Rd.Impl.Serializers.WriteString);
  }
}
