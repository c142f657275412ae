// Stand-in for the vendor platform's MetadataTokenUtils: the compiled element of a token of an
// assembly's module (the stand-in's code model reads no compiled elements: none).
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Modules;

namespace JetBrains.MelbeTra.ExternalSources.Navigation.Goto
{
  public static class MetadataTokenUtils
  {
    public static ICompiledElement GetCompiledElementByToken(MetadataToken token, IAssemblyPsiModule psiModule, IMetadataAssembly metadataAssembly) => null;
  }
}
