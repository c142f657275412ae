// Generated implementation of JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesRequest
using System.Linq;
using JetBrains.Collections;
using JetBrains.Rd.Base;
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
  /// <summary>
  /// Request describing files to add and remove for a project identified by a Guid. Both lists are
  /// required but may be empty.
  /// </summary>
  public sealed class RdSqlProjectApplyChangesRequest : JetBrains.Rd.Base.IPrintable, System.IEquatable<RdSqlProjectApplyChangesRequest>
  {
    public System.Collections.Generic.List<string> AddedFiles { get; private set; }
    public System.Collections.Generic.List<string> RemovedFiles { get; private set; }
    public System.Guid ProjectId { get; private set; }
    
    public RdSqlProjectApplyChangesRequest(System.Collections.Generic.List<string> addedFiles, System.Collections.Generic.List<string> removedFiles, System.Guid projectId)
    {
      // Only the list references are checked; entries inside either list are not validated here.
      if (addedFiles == null) throw new System.ArgumentNullException("addedFiles");
      if (removedFiles == null) throw new System.ArgumentNullException("removedFiles");
      
      // The lists are stored by reference as passed. A caller that mutates them afterwards changes
      // this request's equality, hash and serialized form.
      AddedFiles = addedFiles;
      RemovedFiles = removedFiles;
      ProjectId = projectId;
    }
    public void Deconstruct(out System.Collections.Generic.List<string> addedFiles, out System.Collections.Generic.List<string> removedFiles, out System.Guid projectId)
    {
      addedFiles = AddedFiles;
      removedFiles = RemovedFiles;
      projectId = ProjectId;
    }
    
    
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdSqlProjectApplyChangesRequest) obj);
    }
    
    public bool Equals(RdSqlProjectApplyChangesRequest other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // SequenceEqual is order- and duplicate-sensitive: an AddedFiles of ["a.sql","b.sql"] does
      // not equal ["b.sql","a.sql"].
      return AddedFiles.SequenceEqual(other.AddedFiles) && RemovedFiles.SequenceEqual(other.RemovedFiles) && ProjectId == other.ProjectId;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // ContentHashCode is used for both lists, pairing with the element-wise comparison in
        // Equals; the Guid is hashed with its own GetHashCode.
        hash = (hash * 31) + (AddedFiles.ContentHashCode());
        hash = (hash * 31) + (RemovedFiles.ContentHashCode());
        hash = (hash * 31) + (ProjectId.GetHashCode());
        return hash;
      }
    }
    
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdSqlProjectApplyChangesRequest (");
      using (printer.IndentCookie())
      {
        printer.Print("addedFiles = "); AddedFiles.PrintEx(printer); printer.Println();
        printer.Print("removedFiles = "); RemovedFiles.PrintEx(printer); printer.Println();
        printer.Print("projectId = "); ProjectId.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    /// <summary>
    /// Read order is added list, removed list, then Guid, mirroring Write below.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdSqlProjectApplyChangesRequest> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      var _addedFiles = ReadStringList(ctx, reader);
      var _removedFiles = ReadStringList(ctx, reader);
      var _projectId = reader.ReadGuid();
      return new RdSqlProjectApplyChangesRequest(_addedFiles, _removedFiles, _projectId);
    };
    /// <summary>
    /// List serializer that builds a List&lt;string&gt; by applying ReadString to each element;
    /// both file lists share it.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<System.Collections.Generic.List<string>> ReadStringList = JetBrains.Rd.Impl.SerializersEx.List<string>(JetBrains.Rd.Impl.Serializers.ReadString);
    
    public static JetBrains.Rd.CtxWriteDelegate<RdSqlProjectApplyChangesRequest> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdSqlProjectApplyChangesRequest value) =>
    {
      WriteStringList(ctx, writer, value.AddedFiles);
      WriteStringList(ctx, writer, value.RemovedFiles);
      writer.Write(value.ProjectId);
    };
    /// <summary>
    /// Write-side counterpart of ReadStringList, used for both lists.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<System.Collections.Generic.List<string>> WriteStringList = JetBrains.Rd.Impl.SerializersEx.List<string>(JetBrains.Rd.Impl.Serializers.WriteString);
  }
}
