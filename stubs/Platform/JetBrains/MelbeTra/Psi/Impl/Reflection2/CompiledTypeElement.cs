// Stand-in for the vendor platform's CompiledTypeElement: a type of a compiled assembly.
using JetBrains.MelbeTra.Psi.Modules;

namespace JetBrains.MelbeTra.Psi.Impl.Reflection2
{
  public abstract class CompiledTypeElement : CompiledElementBase
  {
    protected CompiledTypeElement(IPsiModule module) : base(module) { }

    public abstract JetBrains.Metadata.Reader.API.IClrTypeName GetClrName();
  }
}
