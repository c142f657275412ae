// Stand-in for the vendor platform's zone that the user turns on or off among the installed products.
using JetBrains.DataFlow;

namespace JetBrains.Application.Environment
{
  public sealed class CheckableZone
  {
    public CheckableZone(string name, IProperty<bool> @checked)
    {
      Name = name;
      Checked = @checked;
    }

    public string Name { get; }
    public IProperty<bool> Checked { get; }
  }
}
