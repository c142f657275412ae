// Stand-in for the vendor platform's XamlPreviewSettingsAccessors: the entries of the XAML
// preview's settings.
using System;
using System.Linq.Expressions;

namespace JetBrains.MelbeTra.Features.Xaml.Previewer.Host.Options
{
  public static class XamlPreviewSettingsAccessors
  {
    public static readonly Expression<Func<XamlPreviewSettings, bool>> WpfPreviewEnabled = key => key.WpfPreviewEnabled;
    public static readonly Expression<Func<XamlPreviewSettings, bool>> OpenPreviewEditor = key => key.OpenPreviewEditor;
    public static readonly Expression<Func<XamlPreviewSettings, string>> DefaultPreviewEditorPosition = key => key.DefaultPreviewEditorPosition;
  }
}
