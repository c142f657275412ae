/*
 * Describes an action exposed to Objective-C, pairing its Objective-C and CLI names with its
 * ordered parameters and a designer flag, and builds the Objective-C selector from them.
 */
using System.Collections.Generic;
using System.Text;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem
{
  public class IBAction
  {
    public IBAction([NotNull] string objCName, [NotNull] string cliName,
                    [NotNull] IReadOnlyCollection<IBActionParameter> parameters,
                    bool isDesigner)
    {
      ObjCName = objCName;
      CliName = cliName;
      Parameters = parameters;
      IsDesigner = isDesigner;
    }

    [NotNull]
    public string ObjCName { get; }

    [NotNull]
    public string CliName { get; }

    [NotNull]
    public IReadOnlyCollection<IBActionParameter> Parameters { get; }

    public bool IsDesigner { get; }

    /// <summary>
    /// Appends each parameter's label, if any, followed by a colon, to the base name. For example,
    /// name "save" with labels null and "with" gives "save:with:". With no parameters the base name
    /// is returned without a colon.
    /// </summary>
    public string GetObjcFullName() {
      if (Parameters.Count == 0)
        return ObjCName;

      var stringBuilder = new StringBuilder(ObjCName);
      foreach (IBActionParameter p in Parameters) {
        if(p.Label != null)
          stringBuilder.Append(p.Label);
        stringBuilder.Append(":");
      }
      return stringBuilder.ToString();
    }
  }

  public class IBActionParameter
  {
    public IBActionParameter([CanBeNull] string label, [NotNull] string name, [NotNull] NSObjectType type)
    {
      Label = label;
      Name = name;
      Type = type;
    }

    /// <summary>
    /// When null, GetObjcFullName emits only the colon for this parameter.
    /// </summary>
    [CanBeNull]
    public string Label { get; }

    [NotNull]
    public string Name { get; }

    [NotNull]
    public NSObjectType Type { get; }
  }
}
