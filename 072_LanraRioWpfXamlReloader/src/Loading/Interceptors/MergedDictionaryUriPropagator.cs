/*
 * After a XAML load, sets the loaded source URI as the base URI of each merged dictionary in the
 * target's resources; Before and OnError do nothing.
 */
using System.Windows;
using System.Windows.Markup;

namespace LanraRio.Wpf.XamlReloader.Loading.Interceptors;

internal class MergedDictionaryUriPropagator : IXamlLoadInterceptor
{
    public XamlBeforeContext Before(XamlBeforeContext context)
    {
        return context;
    }

    public XamlAfterContext After(XamlAfterContext context)
    {
        // Applications and framework elements contribute their Resources, a dictionary target is
        // used directly, and any other target is skipped.
        ResourceDictionary? target = context.Target switch
        {
            Application a => a.Resources,
            FrameworkElement fe => fe.Resources,
            ResourceDictionary rd => rd,
            _ => null
        };

        if (target is not null)
        {
            foreach (ResourceDictionary merged in target.MergedDictionaries)
            {
                ((IUriContext)merged).BaseUri = context.SourceUri;
            }
        }

        return context;
    }

    public void OnError(XamlErrorContext context)
    {
    }
}
