/*
 * Builds a XAML markup extension whose binding combines a colour resource, looked up by key, with
 * the target's Tag, and yields the highlighting definition registered for that Tag as a file
 * extension. When the resource's colour is light, meaning HSL lightness above 0.5, the definition
 * is wrapped so that every fixed foreground colour has its lightness inverted. Otherwise the
 * library's definition is returned unchanged. The wrapper copies rule sets on access and caches
 * them per instance, so repeated reads return the same copies.
 */
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using AvaloniaEdit.Highlighting;

namespace Markdown.Avalonia.SyntaxHigh.Extensions;

/// <summary>
/// Highlighting of the language in the editor's Tag, its lightness flipped for a light text colour.
/// </summary>
public class SyntaxHighlightWrapperExtension(string colorKey) : MarkupExtension
{
    public override object ProvideValue(IServiceProvider serviceProvider) => new MultiBinding
    {
        Bindings = { new DynamicResourceExtension(colorKey), new Binding("$self.Tag") },
        Converter = new FuncMultiValueConverter<object, IHighlightingDefinition>(values =>
        {
            // The resource may be a brush or a bare colour. Anything else gives the default
            // colour, whose lightness is 0, so no flip happens.
            var color = values.First() is ISolidColorBrush brush ? brush.Color : values.First() as Color? ?? default;
            // A Tag of "cs" is looked up as ".cs". A non-string Tag or an unknown extension yields
            // null, and null passes through unwrapped.
            var definition = values.Last() is string tag ? HighlightingManager.Instance.GetDefinitionByExtension("." + tag) : null;
            return definition != null && color.ToHsl().L > 0.5 ? new FlippedDefinition(definition) : definition;
        })
    };
}

internal class FlippedDefinition(IHighlightingDefinition source) : IHighlightingDefinition
{
    private readonly Dictionary<HighlightingRuleSet, HighlightingRuleSet> _ruleSets = new();

    public string Name => source.Name;
    public HighlightingRuleSet MainRuleSet => Copy(source.MainRuleSet);
    public IEnumerable<HighlightingColor> NamedHighlightingColors => source.NamedHighlightingColors.Select(Copy);
    public IDictionary<string, string> Properties => source.Properties;
    public HighlightingRuleSet GetNamedRuleSet(string name) => Copy(source.GetNamedRuleSet(name));
    public HighlightingColor GetNamedColor(string name) => Copy(source.GetNamedColor(name));

    private HighlightingRuleSet Copy(HighlightingRuleSet ruleSet)
    {
        if (ruleSet == null)
            return null;
        if (_ruleSets.TryGetValue(ruleSet, out var done))
            return done;
        // The copy is cached before its rules are walked, so a span whose rule set leads back here
        // reuses this copy instead of recursing without end.
        var copy = _ruleSets[ruleSet] = new HighlightingRuleSet { Name = ruleSet.Name };
        foreach (var rule in ruleSet.Rules)
            copy.Rules.Add(new HighlightingRule { Regex = rule.Regex, Color = Copy(rule.Color) });
        foreach (var span in ruleSet.Spans)
            copy.Spans.Add(new HighlightingSpan
            {
                StartExpression = span.StartExpression, EndExpression = span.EndExpression, RuleSet = Copy(span.RuleSet),
                StartColor = Copy(span.StartColor), SpanColor = Copy(span.SpanColor), EndColor = Copy(span.EndColor),
                SpanColorIncludesStart = span.SpanColorIncludesStart, SpanColorIncludesEnd = span.SpanColorIncludesEnd
            });
        return copy;
    }

    /// <summary>
    /// Colours are not cached, so each call clones afresh; a null colour gives null.
    /// </summary>
    private static HighlightingColor Copy(HighlightingColor color)
    {
        var copy = color?.Clone();
        // Only brushes that report a fixed colour are flipped. For example, green #008000 has
        // lightness about 0.25, which becomes 0.75 and gives #7FFF7F.
        if (color?.Foreground?.GetColor(null) is Color foreground)
        {
            var hsl = foreground.ToHsl();
            copy.Foreground = new SimpleHighlightingBrush(HslColor.ToRgb(hsl.H, hsl.S, 1 - hsl.L, hsl.A));
        }
        return copy;
    }
}
