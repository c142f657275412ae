// Stand-in for the vendor platform's WithId as the generated models call it without importing
// JetBrains.Rd.Base: the same extension, found from every JetBrains.* namespace.
namespace JetBrains
{
  public static class RdReactiveEx
  {
    public static T WithId<T>(this T entity, Rd.RdId id) where T : Rd.Base.IRdBindable => Rd.Base.RdReactiveEx.WithId(entity, id);
  }
}
