// Stand-in for the vendor platform's ICustomToolService: runs the custom tools (code generators)
// of a file of the code model and names the tools that apply to it.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.CustomTool
{
  public interface ICustomToolService
  {
    /// <summary>Runs the file's tools; false where none applies.</summary>
    bool RunCustomTool(IPsiSourceFile psiSourceFile);

    ICollection<string> GetToolsFor(IPsiSourceFile psiSourceFile);
  }
}
