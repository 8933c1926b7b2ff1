using System.Security.Cryptography;

/// <summary>
/// Hashes of DAC files and of the files they hold.
/// </summary>
public static class Crypto
{
    /// <summary>
    /// The SHA-256 of a file as lowercase hex.
    /// </summary>
    public static async Task<string> HashFile(string path)
    {
        await using FileStream fs = File.OpenRead(path);
        return Convert.ToHexStringLower(await SHA256.HashDataAsync(fs));
    }
}
