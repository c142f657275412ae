/*
 * Carries a schema-compare participant request that adds a project file path to the inherited
 * name, and gives it value equality, a readable printout and a wire format. Read and Write are a
 * matched pair: both handle Name first and ProjectPath second, so a change to one must be mirrored
 * in the other.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  public sealed class RdSetSchemaCompareParticipantForProjectRequest : RdSetSchemaCompareParticipantRequest
  {
    public string ProjectPath {get; private set;}
    
    public RdSetSchemaCompareParticipantForProjectRequest(string projectPath, string name) : base(name)
    {
      // A null path is rejected here, so Equals, GetHashCode and Print can dereference ProjectPath
      // without checks.
      if (projectPath == null) throw new System.ArgumentNullException("projectPath");
      
      ProjectPath = projectPath;
    }
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // The runtime types must match exactly, so this never equals another subtype of the base
      // request, even one with the same Name.
      if (obj.GetType() != this.GetType()) return false;
      return Equals((RdSetSchemaCompareParticipantForProjectRequest) obj);
    }
    
    public bool Equals(RdSetSchemaCompareParticipantForProjectRequest other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      return ProjectPath == other.ProjectPath && Name == other.Name;
    }
    
    public override int GetHashCode()
    {
      unchecked {
        var hash = 0;
        // Example: if ProjectPath hashes to 2 and Name to 3, the result is (0*31+2)*31+3 = 65.
        // Unchecked lets large products wrap instead of throwing.
        hash = hash * 31 + ProjectPath.GetHashCode();
        hash = hash * 31 + Name.GetHashCode();
        return hash;
      }
    }

    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdSetSchemaCompareParticipantForProjectRequest (");
      using (printer.IndentCookie())
      {
        printer.Print("projectPath = "); ProjectPath.PrintEx(printer); printer.Println();
        printer.Print("name = "); Name.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    public static JetBrains.Rd.CtxReadDelegate<RdSetSchemaCompareParticipantForProjectRequest> Read = (ctx, reader) =>
    {
      // The wire order is Name then ProjectPath, the reverse of the constructor's parameter order,
      // so the two values are swapped when passed in below.
      var Name = reader.ReadString();
      var ProjectPath = reader.ReadString();
      return new RdSetSchemaCompareParticipantForProjectRequest(ProjectPath, Name);
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<RdSetSchemaCompareParticipantForProjectRequest> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Name);
      writer.Write(value.ProjectPath);
    };
  }
}
