// Stand-in for the vendor platform's IHavePreview: an entry of a code style page with a preview.
namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels
{
  public interface IHavePreview
  {
    CodeFormatterPreview PreviewData { get; }
  }
}
