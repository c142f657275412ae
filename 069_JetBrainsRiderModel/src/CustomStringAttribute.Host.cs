namespace JetBrains.Rider.Model
{
  /// <summary>A custom attribute of a runnable project with its text value first, then its key.</summary>
  public class CustomStringAttribute : CustomAttribute
  {
    public CustomStringAttribute(string value, Key key) : base(key, value)
    {
    }
  }
}
