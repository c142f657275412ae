// Stand-in for the vendor platform's WinFormsDesignerZone: the zone of the WinForms designer's host
// in the backend (Windows only).
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.Features.WinForms.Designer.Host
{
  public interface WinFormsDesignerZone : IZone
  {
  }
}
