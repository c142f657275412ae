#pragma warning disable 1591
namespace JetBrains.Rider.Model.Unity.FrontendBackend
{
  using System;
  using JetBrains.Lifetimes;
  using JetBrains.Rd;
  using JetBrains.Rd.Base;
  using JetBrains.Rd.Util;

  /// <summary>
  /// The game-engine plug-in's model between the IDE and its backend; other models of the plug-in
  /// (the profiler's) extend it.
  /// </summary>
  public class FrontendBackendModel : RdExtBase
  {
    protected override long SerializationHash => 0L;

    protected override Action<ISerializers> Register => RegisterDeclaredTypesSerializers;

    public static void RegisterDeclaredTypesSerializers(ISerializers serializers)
    {
    }

    public override void Print(PrettyPrinter printer) => printer.Print("FrontendBackendModel");
  }
}
