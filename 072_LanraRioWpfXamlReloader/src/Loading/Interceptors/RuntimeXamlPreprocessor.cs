/*
 * Rewrites the XAML text before loading. It parses the text, runs the configured transformations
 * with an x:Class remover placed first, and serializes the result without formatting into a copy
 * of the context.
 */
using LanraRio.Wpf.XamlReloader.Preprocessing;
using LanraRio.Wpf.XamlReloader.Preprocessing.Transformations;

namespace LanraRio.Wpf.XamlReloader.Loading.Interceptors;

internal class RuntimeXamlPreprocessor : IXamlLoadInterceptor
{
    private IXamlTransformation[] myTransformations;
    private readonly XamlPreprocessor myPreprocessor;

    public RuntimeXamlPreprocessor(params IXamlTransformation[] transformations)
    {
        myTransformations = transformations;
        myPreprocessor = new XamlPreprocessor();
    }

    public XamlBeforeContext Before(XamlBeforeContext context)
    {
        // Malformed XAML makes XDocument.Parse throw here, inside Before.
        var document = System.Xml.Linq.XDocument.Parse(context.Xaml);

        // Prepend builds a new sequence, so adding the remover leaves the stored transformation
        // array unchanged.
        string result = myPreprocessor
            .Preprocess(document, myTransformations.Prepend(new XClassRemover()))
            .ToString(System.Xml.Linq.SaveOptions.DisableFormatting);

        return context with { Xaml = result };
    }

    public XamlAfterContext After(XamlAfterContext context)
    {
        return context;
    }

    public void OnError(XamlErrorContext context)
    {
    }
}
