namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage;

/// <summary>
/// Marks a page converter whose content also serves the options' search: a dialog that only
/// collects the pages' words still converts the pages it applies to.
/// </summary>
public interface IOptionsPageConverterAlsoForKeywords
{
}
