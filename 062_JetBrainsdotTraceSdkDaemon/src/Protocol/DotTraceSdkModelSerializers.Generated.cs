/*
 * Registers, on a given Rd serializer set, a read/write pair for each type the model's calls
 * carry. These are the shared result type, the filter-params type, the five per-operation args
 * types, and the five SnapshotCallArgs envelopes. Each envelope is built by wrapping the read and
 * write delegates of the matching args type.
 */
#nullable enable
#pragma warning disable 1591



namespace JetBrains.dotTrace.SdkDaemon.Protocol
{
  public static class DotTraceSdkDaemonProtocolSerializers
  {
    public static void RegisterSerializers(Rd.ISerializers serializers)
    {
      serializers.Register(JetBrains.Rider.Model.DotTraceSdkResult.Read, JetBrains.Rider.Model.DotTraceSdkResult.Write);
      // The per-operation args types each carry one of these as their Filters member, as the
      // adapter's ToSdk(args.Filters) calls show.
      serializers.Register(JetBrains.Rider.Model.DotTraceSdkFilterParams.Read, JetBrains.Rider.Model.DotTraceSdkFilterParams.Write);
      serializers.Register(JetBrains.Rider.Model.DotTraceSdkInfoArgs.Read, JetBrains.Rider.Model.DotTraceSdkInfoArgs.Write);
      serializers.Register(JetBrains.Rider.Model.DotTraceSdkFiltersArgs.Read, JetBrains.Rider.Model.DotTraceSdkFiltersArgs.Write);
      serializers.Register(JetBrains.Rider.Model.DotTraceSdkTreeArgs.Read, JetBrains.Rider.Model.DotTraceSdkTreeArgs.Write);
      serializers.Register(JetBrains.Rider.Model.DotTraceSdkTimelineArgs.Read, JetBrains.Rider.Model.DotTraceSdkTimelineArgs.Write);
      serializers.Register(JetBrains.Rider.Model.DotTraceSdkEventsArgs.Read, JetBrains.Rider.Model.DotTraceSdkEventsArgs.Write);
      // Each closed SnapshotCallArgs<T> is a separate type, so each needs its own entry. MakeRead
      // and MakeWrite put the inner args first on the wire, then the handle's Handle and OwnerPid
      // ints. Both sides must keep that order.
      serializers.Register(SnapshotCallArgs.MakeRead(JetBrains.Rider.Model.DotTraceSdkInfoArgs.Read), SnapshotCallArgs.MakeWrite(JetBrains.Rider.Model.DotTraceSdkInfoArgs.Write));
      serializers.Register(SnapshotCallArgs.MakeRead(JetBrains.Rider.Model.DotTraceSdkFiltersArgs.Read), SnapshotCallArgs.MakeWrite(JetBrains.Rider.Model.DotTraceSdkFiltersArgs.Write));
      serializers.Register(SnapshotCallArgs.MakeRead(JetBrains.Rider.Model.DotTraceSdkTreeArgs.Read), SnapshotCallArgs.MakeWrite(JetBrains.Rider.Model.DotTraceSdkTreeArgs.Write));
      serializers.Register(SnapshotCallArgs.MakeRead(JetBrains.Rider.Model.DotTraceSdkTimelineArgs.Read), SnapshotCallArgs.MakeWrite(JetBrains.Rider.Model.DotTraceSdkTimelineArgs.Write));
      serializers.Register(SnapshotCallArgs.MakeRead(JetBrains.Rider.Model.DotTraceSdkEventsArgs.Read), SnapshotCallArgs.MakeWrite(JetBrains.Rider.Model.DotTraceSdkEventsArgs.Write));
    }
  }
}
#pragma warning restore 1591
