#pragma warning disable 1591
namespace JetBrains.Rider.Model.Unity.BackendUnity
{
  using System;
  using JetBrains.Rd;
  using JetBrains.Rd.Base;
  using JetBrains.Rd.Util;

  /// <summary>
  /// The game-engine plug-in's model between its backend and the game editor; other models of the
  /// plug-in (the profiler's) register their types with it.
  /// </summary>
  public class BackendUnityModel : RdExtBase
  {
    protected override long SerializationHash => 0L;

    protected override Action<ISerializers> Register => RegisterDeclaredTypesSerializers;

    public static void RegisterDeclaredTypesSerializers(ISerializers serializers)
    {
    }

    public override void Print(PrettyPrinter printer) => printer.Print("BackendUnityModel");
  }
}
