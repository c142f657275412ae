/*
 * Saves the target's base URI before a XAML load and writes it back afterwards, so that the load
 * cannot leave a changed base URI; Before must precede After on the same instance.
 */
using System.Windows.Markup;

namespace LanraRio.Wpf.XamlReloader.Loading.Interceptors;

internal class TargetBaseUriPreserver : IXamlLoadInterceptor
{
    private Uri? myBaseUri;

    public XamlBeforeContext Before(XamlBeforeContext context)
    {
        if (context.Target is not IUriContext uriContext)
            return context;

        myBaseUri = uriContext.BaseUri;

        return context;
    }

    public XamlAfterContext After(XamlAfterContext context)
    {
        if (context.Target is not IUriContext uriContext)
            return context;

        uriContext.BaseUri = myBaseUri;

        return context;
    }

    public void OnError(XamlErrorContext context) { }
}
