// Stand-in for the vendor platform's AssemblyFileChange: a file added to or removed from an
// assembly of the model.
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;

namespace JetBrains.ProjectModel.model2.Assemblies.Interfaces
{
  public class AssemblyFileChange : ProjectModelChange
  {
    public AssemblyFileChange(IAssembly oldAssembly, IAssemblyFile assemblyFile, ProjectModelChangeType changeType) : base(null, changeType)
    {
      OldAssembly = oldAssembly;
      AssemblyFile = assemblyFile;
    }

    public IAssembly OldAssembly { get; }
    public IAssemblyFile AssemblyFile { get; }

    public override void Accept(RecursiveProjectModelChangeDeltaVisitor visitor) => visitor.VisitAssemblyFileDelta(this);
  }
}
