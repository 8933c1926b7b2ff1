/// <summary>
/// Writes coloured lines to the console, indented by depth.
/// </summary>
public static class ConsoleWriter
{
    private const string INDENT = "   ";

    /// <summary>
    /// Each depth level adds three spaces, so depth 2 gives six. The colour is reset after every
    /// write so it never carries into later console output.
    /// </summary>
    public static void WriteLine(string text, ConsoleColor color = ConsoleColor.Gray, int depth = 0)
    {
        Console.ForegroundColor = color;
        Console.WriteLine(string.Concat(Enumerable.Repeat(INDENT, depth)) + text);
        Console.ResetColor();
    }

    public static void WriteKeyValue(string key, string value, ConsoleColor keyColor, ConsoleColor valueColor = ConsoleColor.Gray, int depth = 0)
    {
        Console.ForegroundColor = keyColor;
        Console.Write(string.Concat(Enumerable.Repeat(INDENT, depth)) + key + ": ");
        Console.ForegroundColor = valueColor;
        Console.WriteLine(value);
        Console.ResetColor();
    }
}
