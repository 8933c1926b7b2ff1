using CommandLine;

/// <summary>
/// Starts dactool: parses one verb and runs it. The exit code is the verb's, 1 for a parse error.
/// </summary>
public static class Program
{
    public static async Task<int> Main(string[] args)
    {
        return await Parser.Default.ParseArguments<CreateOptions, ViewOptions, ListOrgsOptions, ExtractOptions>(args)
            .MapResult(
                (CreateOptions opts) => DacTools.CreateDac(opts),
                (ViewOptions opts) => DacTools.ViewDac(opts),
                (ListOrgsOptions opts) => DacTools.ListOrgs(opts),
                (ExtractOptions opts) => DacTools.Extract(opts),
                _ => Task.FromResult(1));
    }
}
