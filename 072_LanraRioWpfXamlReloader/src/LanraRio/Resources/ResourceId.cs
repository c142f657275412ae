namespace LanraRio.Resources;

/// <summary>
/// Names one markup file of the application: the assembly it is compiled into and its path in that
/// assembly's project, as the IDE names it when it sends new content.
/// </summary>
public readonly record struct ResourceId(string AssemblyName, string RelativePath)
{
  public override string ToString() => AssemblyName + ";component/" + RelativePath;
}
