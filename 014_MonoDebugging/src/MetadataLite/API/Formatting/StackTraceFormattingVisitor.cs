/*
 * Formats class types for stack traces using default options: either just the short name, or the
 * full name with nested types prefixed by their declaring type and a dot. Generic arguments are
 * never printed; they only serve to rebuild the declaring type before it is formatted.
 */
using System.Linq;
using System.Text;

namespace Mono.Debugging.MetadataLite.API.Formatting
{
  public class StackTraceFormattingVisitor : TypeFormattingVisitorBase
  {
    private readonly bool useShortName;

    public StackTraceFormattingVisitor(bool useShortName) : base(new TypeFormattingOptions())
    {
      this.useShortName = useShortName;
    }

    protected override string VisitClass(IMetadataTypeLite classType, IMetadataTypeLite[] genericArguments)
    {
      var sb = new StringBuilder();

      if (useShortName)
      {
        // A null short name produces an empty string instead of an exception.
        sb.Append(classType.ShortName ?? "");
      }
      else
      {
        IMetadataTypeLite declaringType = classType.DeclaringType;
        if (declaringType != null)
        {
          var declaringTypeGenericArguments = genericArguments
            .Take(declaringType.GenericParameterCount)
            .ToArray();

          // The declaring type is re-instantiated with its share of the arguments and then
          // visited, so the recursion climbs to a top-level type's full name.
          var parentType = Visit(declaringType.MakeGenericType(declaringTypeGenericArguments));
          sb.Append(parentType + "." + classType.ShortName);
        }
        else
        {
          sb.Append(useShortName ? classType.ShortName : classType.FullName);
        }
      }

      return sb.ToString();
    }
  }
}
