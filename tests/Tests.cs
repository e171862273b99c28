/*
 * Runs headless UI tests in which each helper call shows a window holding a style collection, a
 * colour resource and an editor inside a CodeBlock border, then reads the editor's highlighting.
 * The tests check both outcomes: white text flips the comment colour and black text keeps it.
 */
#:package xunit.v3@3.2.2
#:package Avalonia.Headless.XUnit@12.1.6
#:project ../src/Markdown.Avalonia.SyntaxHigh.csproj
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Media;
using Avalonia.Styling;
using AvaloniaEdit;
using AvaloniaEdit.Highlighting;
using Markdown.Avalonia.SyntaxHigh.StyleCollections;
using Xunit;

public class StyleCollectionTests
{
    static IHighlightingDefinition Highlighting(Styles collection, string key, object colour, string tag = "cs")
    {
        var editor = new TextEditor { Tag = tag };
        // The window is shown so that styles and resources apply before the highlighting is read.
        new Window { Styles = { collection }, Resources = { [key] = colour }, Content = new Border { Classes = { "CodeBlock" }, Child = editor } }.Show();
        return editor.SyntaxHighlighting;
    }

    static Color? Comment(IHighlightingDefinition definition) => definition.GetNamedColor("Comment").Foreground.GetColor(null);

    [AvaloniaFact]
    public void FluentAvaloniaFlipsColoursForWhiteText()
    {
        Assert.Equal(Color.Parse("#7FFF7F"), Comment(Highlighting(new AppendixOfFluentAvalonia(), "TextFillColorPrimaryBrush", Brushes.White)));
        // The shared C# definition stays green, so the flip acts only on copies.
        Assert.Equal(Colors.Green, Comment(HighlightingManager.Instance.GetDefinition("C#")));
        // An unregistered extension gives no definition.
        Assert.Null(Highlighting(new AppendixOfFluentAvalonia(), "TextFillColorPrimaryBrush", Brushes.White, "nosuch"));
    }

    [AvaloniaFact]
    public void FluentThemeKeepsColoursForBlackText()
    {
        Assert.Equal(Colors.Green, Comment(Highlighting(new AppendixOfFluentTheme(), "SystemBaseHighColor", Colors.Black)));
    }
}
