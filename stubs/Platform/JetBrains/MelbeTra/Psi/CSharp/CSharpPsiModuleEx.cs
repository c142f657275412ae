// Stand-in for the vendor platform's C# helpers of code-model modules: the stand-in's modules come from no
// project's build properties, so they define no conditional-compilation symbol.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Modules;

namespace JetBrains.MelbeTra.Psi.CSharp
{
  public static class CSharpPsiModuleEx
  {
    public static IEnumerable<PreProcessingDirective> GetAllDefines(this IPsiModule module) => System.Array.Empty<PreProcessingDirective>();
  }
}
