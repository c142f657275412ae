// Stand-in for the vendor platform's IProtocolSolutionProvider: the IDE's protocol model of the open
// solution, which the Windows Forms designer host (Windows only) asks for.
namespace JetBrains.MelbeTra.Features.WinForms.Designer.Host.ExternalApi
{
  public interface IProtocolSolutionProvider
  {
    JetBrains.Rider.Model.Solution GetProtocolSolution();
  }
}
