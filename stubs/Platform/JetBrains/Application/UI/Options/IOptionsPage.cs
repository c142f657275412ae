// Stand-in for the vendor platform's IOptionsPage: a page of the IDE's options dialog.
namespace JetBrains.Application.UI.Options
{
  public interface IOptionsPage
  {
    /// <summary>Keeps what the page changed; false when it cannot.</summary>
    bool OnOk();

    /// <summary>The page's id, as its <see cref="OptionsPageAttribute"/> gives it.</summary>
    string Id => (System.Attribute.GetCustomAttribute(GetType(), typeof(OptionsPageAttribute)) as OptionsPageAttribute)?.Id;
  }
}
