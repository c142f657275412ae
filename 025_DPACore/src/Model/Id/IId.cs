namespace DPA.Core.Model.Id
{
  /// <summary>
  /// An identifier of a stored entity; the empty one names none.
  /// </summary>
  public interface IId
  {
    bool IsEmpty { get; }
  }
}
