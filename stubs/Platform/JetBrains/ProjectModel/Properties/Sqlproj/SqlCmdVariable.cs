// Stand-in for the vendor platform's SqlCmdVariable: an SQLCMD variable of a SQL project, with its
// default value.
namespace JetBrains.ProjectModel.Properties.Sqlproj
{
  public sealed class SqlCmdVariable
  {
    public SqlCmdVariable(string name, string defaultValue)
    {
      Name = name;
      DefaultValue = defaultValue;
    }

    public string Name { get; }
    public string DefaultValue { get; }
    public override string ToString() => Name;
  }
}
