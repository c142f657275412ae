// Stand-in for the vendor platform's WinFormsExtensions: the key under which a project file keeps
// its Windows Forms kind (a form, a user control, ... or None) once the designer's host detected it.
using JetBrains.Util;

namespace JetBrains.MelbeTra.Features.WinForms.Designer.Host
{
  public static class WinFormsExtensions
  {
    public static readonly Key<string> WindowsFormsTypeKey = new Key<string>("WindowsFormsType");
  }
}
