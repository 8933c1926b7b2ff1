using System.IO.Compression;
using System.Security.Cryptography;
using Microsoft.AspNetCore.StaticFiles;
using ValraTor.DacCommon;
using ValraTor.DacCommon.DacFile;
using ValraTor.DacCommon.DacRecords;

/// <summary>
/// Packs a folder into a DAC file: the header, one entry per object, the empty entry, then the
/// object block. Each file is compressed as asked and encrypted with AES-256 under its own key and IV.
/// </summary>
public class DacGenerator
{
    private readonly string _name;
    private readonly string _description;
    private readonly string _path;
    private readonly string _server;
    private readonly string _orgId;
    private readonly string _user;
    private readonly string _dacId;

    public DacGenerator(string name, string description, string? outputFile, string path, string server, string orgId, string user)
    {
        _name = name;
        _description = description;
        _path = path;
        _server = server;
        _orgId = orgId;
        _user = user;
        // The DAC id is the org id, a dot, then a new id from DacUtils.CreateId. It also names the
        // default output file.
        _dacId = orgId + "." + DacUtils.CreateId();
        OutputFilename = string.IsNullOrEmpty(outputFile) ? _dacId + ".dac" : outputFile;
    }

    /// <summary>
    /// The DAC file that Seal writes: the given file, else "&lt;dac id&gt;.dac".
    /// </summary>
    public string OutputFilename { get; }

    /// <summary>
    /// Writes the DAC file and returns its record, with the objects and the whole file's hashes.
    /// Auto compresses a file only when that makes it smaller.
    /// </summary>
    public async Task<DacRecord> Seal(CompressionType compression)
    {
        var record = new DacRecord
        {
            OrgId = _orgId,
            DacId = _dacId,
            Name = _name,
            Description = _description,
            Created_By = _user,
            Owners = [_user],
        };
        var contentTypes = new FileExtensionContentTypeProvider();
        var blocks = new List<byte[]>();
        long offset = 0;
        string root = Path.GetFullPath(_path);

        // Directory.GetFiles promises no order. The ordinal sort fixes the object order, and so
        // every offset, for the same folder on any machine or culture.
        foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories).Order(StringComparer.Ordinal))
        {
            byte[] data = await File.ReadAllBytesAsync(file);
            byte[] content = data;
            bool compressed = false;
            if (compression != CompressionType.Off)
            {
                byte[] deflated = Deflate(data);
                // On keeps the deflated bytes even when they are larger. Auto keeps them only when
                // they are strictly smaller, so a 100-byte file that deflates to 100 bytes stays
                // raw.
                compressed = compression == CompressionType.On || deflated.Length < data.Length;
                content = compressed ? deflated : data;
            }

            using Aes aes = Aes.Create();
            // Each file gets a fresh Aes instance, so it has its own random key and IV. EncryptCbc
            // pads with PKCS7 by default, so stored length is the content length rounded up to the
            // next multiple of 16: 100 bytes become 112, and 16 become 32.
            byte[] stored = aes.EncryptCbc(content, aes.IV);
            if (!contentTypes.TryGetContentType(file, out string? mimeType))
            {
                mimeType = "application/octet-stream";
            }
            // A file directly in the root gets Path "/". One in root/a/b gets "/a/b", with '/'
            // separators on every platform.
            string folder = Path.GetRelativePath(root, Path.GetDirectoryName(file)!).Replace(Path.DirectorySeparatorChar, '/');

            // Length and Offset count encrypted bytes, and Offset runs from the start of the
            // object block, not the file. Key and IV are kept only in the record, never in the
            // file. Hash is over the original bytes, before compression and encryption.
            record.Objects.Add(new DacObjectRecord
            {
                Name = Path.GetFileName(file),
                Path = folder == "." ? "/" : "/" + folder,
                Mime_Type = mimeType,
                Length = stored.Length,
                Offset = offset,
                Compressed = compressed,
                Hash = Convert.ToHexStringLower(SHA256.HashData(data)),
                Encryption_Type = "AES256",
                Encryption_Parameters = new Dictionary<string, string>
                {
                    ["key"] = Convert.ToBase64String(aes.Key),
                    ["iv"] = Convert.ToBase64String(aes.IV),
                },
            });
            blocks.Add(stored);
            offset += stored.Length;
        }

        // The write order is the header, one entry per block in list order, the empty entry, then
        // the blocks back to back. Block i therefore starts at the summed lengths of blocks 0 to
        // i-1. An empty folder gives only the header and the empty entry.
        await using (FileStream fs = File.Create(OutputFilename))
        {
            await fs.WriteAsync(new DacFileHeader { DacId = _dacId, ServerUrl = _server }.ToBytes());
            for (int i = 0; i < blocks.Count; i++)
            {
                await fs.WriteAsync(new DacFileObjectEntry { Index = (ushort)i, Length = blocks[i].Length }.ToBytes());
            }
            await fs.WriteAsync(DacFileObjectEntry.Empty());
            foreach (byte[] block in blocks)
            {
                await fs.WriteAsync(block);
            }
        }

        // Both hashes are taken after the stream is closed, over the whole written file. HashSha1
        // is later checked by the storage upload.
        record.Hash = await Crypto.HashFile(OutputFilename);
        await using (FileStream fs = File.OpenRead(OutputFilename))
        {
            record.HashSha1 = Convert.ToHexStringLower(await SHA1.HashDataAsync(fs));
        }
        return record;
    }

    private static byte[] Deflate(byte[] data)
    {
        using var output = new MemoryStream();
        // The DeflateStream must be disposed before ToArray so its final block is flushed into
        // output. Reading earlier gives truncated data.
        using (var deflate = new DeflateStream(output, CompressionLevel.Optimal))
        {
            deflate.Write(data);
        }
        return output.ToArray();
    }
}
