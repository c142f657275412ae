using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem
{
  /// <summary>
  /// An Objective-C class as the .NET side binds it: its CLI type, its Objective-C name and whether
  /// it is a model (a protocol's implementation).
  /// </summary>
  public abstract class NSObjectType
  {
    [NotNull] public CliTypeName CliType { get; }
    [NotNull] public NSTypeName NSType { get; }
    public bool IsModel { get; }

    protected NSObjectType([NotNull] CliTypeName cliType, [NotNull] NSTypeName nsType, bool isModel)
    {
      CliType = cliType;
      NSType = nsType;
      IsModel = isModel;
    }

    public override string ToString() => $"{CliType} ({NSType})";
  }
}
