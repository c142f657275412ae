// Stand-in for the vendor platform's CompiledIconCsClass: the base of the classes that stand for a
// compiled icon (whose Id field is the icon's id).
namespace JetBrains.Application.Icons.CompiledIconsCs
{
  public abstract class CompiledIconCsClass
  {
  }
}
