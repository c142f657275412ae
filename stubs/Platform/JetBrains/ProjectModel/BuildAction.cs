// Stand-in for the vendor platform's BuildAction: what the build does with a file of a project,
// named as the item type of the project file names it.
using System;

namespace JetBrains.ProjectModel
{
  /// <summary>
  /// A build action by its item-type name: GetOrCreate makes a new instance on each call, and
  /// equality and hashing ignore case, so "compile" equals COMPILE.
  /// </summary>
  public sealed class BuildAction : IEquatable<BuildAction>
  {
    public static readonly BuildAction NONE = new BuildAction("None");
    public static readonly BuildAction COMPILE = new BuildAction("Compile");
    public static readonly BuildAction CONTENT = new BuildAction("Content");
    public static readonly BuildAction BUILD = new BuildAction("Build");
    public static readonly BuildAction PRE_DEPLOY = new BuildAction("PreDeploy");
    public static readonly BuildAction POST_DEPLOY = new BuildAction("PostDeploy");
    public static readonly BuildAction SCRIPT = new BuildAction("Script");
    public static readonly BuildAction INTERFACE_DEFINITION = new BuildAction("InterfaceDefinition");

    private BuildAction(string name) { Name = name; }

    public string Name { get; }
    public string Value => Name;

    public static BuildAction GetOrCreate(string name) => new BuildAction(name);

    public bool Equals(BuildAction other) => other is not null && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
    public override bool Equals(object obj) => Equals(obj as BuildAction);
    public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
    public static bool operator ==(BuildAction a, BuildAction b) => a?.Equals(b) ?? b is null;
    public static bool operator !=(BuildAction a, BuildAction b) => !(a == b);
    public override string ToString() => Name;
  }
}
