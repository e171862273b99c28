/*
 * Avalonia style set whose entries come from its associated XAML markup.
 */
using Avalonia.Markup.Xaml;

namespace Markdown.Avalonia.SyntaxHigh.StyleCollections;

public class AppendixOfFluentAvalonia : global::Avalonia.Styling.Styles
{
    public AppendixOfFluentAvalonia()
    {
        // Fills this instance's styles from that markup at construction.
        AvaloniaXamlLoader.Load(this);
    }
}
