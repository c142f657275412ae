// Stand-in for the vendor platform's IWinFormsProjectResourceWrapperGenerator: what the Windows Forms
// designer host (Windows only) asks for when it changed a project's resource file: the file's
// wrapper class generated anew.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Features.WinForms.Designer.Host.ExternalApi
{
  public interface IWinFormsProjectResourceWrapperGenerator
  {
    void GenerateWrapper(IPsiSourceFile projectResourceFile);
  }
}
