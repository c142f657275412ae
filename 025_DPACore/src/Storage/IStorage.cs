namespace DPA.Core.Storage
{
  /// <summary>
  /// The storage of one scope, in the folder its location gives.
  /// </summary>
  public interface IStorage : IStorageScope
  {
  }
}
