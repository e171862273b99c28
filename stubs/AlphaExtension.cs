// Stand-in for the outside Markdown.Avalonia assembly: holds only what the style collections call.
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;

namespace Markdown.Avalonia.Extensions;

public class AlphaExtension(string key, double alpha) : MarkupExtension
{
    public override object ProvideValue(IServiceProvider serviceProvider) => new MultiBinding
    {
        Bindings = { new DynamicResourceExtension(key) },
        Converter = new FuncMultiValueConverter<object, IBrush>(values => new SolidColorBrush(
            values.First() is ISolidColorBrush brush ? brush.Color : values.First() as Color? ?? default, alpha))
    };
}
