/*
 * Class attribute, repeatable and inherited, that attaches word strings to a type. GetWords reads
 * them from an object's runtime type.
 */
namespace StorytellerEngine.GameLibrary.DSL;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class WordsAttribute : Attribute
{
    public string Words { get; }
    public bool Empty { get; set; }
    
    public WordsAttribute(string words)
    {
        Words = words;
    }
    
    public static string[] GetWords(object o)
    {
        var attributes = o.GetType().GetCustomAttributes(typeof(WordsAttribute), true).OfType<WordsAttribute>().ToArray();
        // A type with no attribute gives null.
        if (attributes == null || attributes.Length == 0) return null;
        // Any attribute with Empty set forces an empty array instead.
        if (attributes.Any(wa => wa.Empty)) return Array.Empty<string>();
        return attributes.Select(wa => wa.Words).ToArray();
    }
}
