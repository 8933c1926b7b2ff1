using System.Security.Cryptography;
using ValraTor.DacCommon;
using ValraTor.DacCommon.DacFile;
using ValraTor.DacCommon.Dtos;

/// <summary>
/// Packs a folder with a sub-folder, a compressible and a random file, with --upload, once for
/// the verbs' tests.
/// </summary>
public class PackedDac
{
    public string Folder { get; } = Directory.CreateTempSubdirectory().FullName;
    public string DacFile { get; } = TempFile();
    public int Result { get; }
    public string DacId => DacFileHeader.Parse(File.ReadAllBytes(DacFile)[..DacFileHeader.HEADER_LENGTH]).DacId;

    public PackedDac()
    {
        Directory.CreateDirectory(Path.Combine(Folder, "sub"));
        File.WriteAllText(Path.Combine(Folder, "notes.txt"), string.Concat(Enumerable.Repeat("a compressible line\n", 500)));
        File.WriteAllBytes(Path.Combine(Folder, "sub", "random.bin"), RandomNumberGenerator.GetBytes(4000));
        Result = DacTools.CreateDac(Create(StandIn.OWNER, StandIn.OWNER_PASSWORD, DacFile)).GetAwaiter().GetResult();
    }

    public static string TempFile() => Path.Combine(Path.GetTempPath(), DacUtils.CreateId() + ".dac");

    public CreateOptions Create(string user, string password, string output) => new()
    {
        Path = Folder, Org = StandIn.ORG, Name = "packed", User = user, Password = password,
        Server = StandIn.Url, Outputfile = output, Upload = true,
    };
}

public class DacToolTests(PackedDac packed) : IClassFixture<PackedDac>
{
    [Fact]
    public async Task Create_WithUpload_RegistersAndHostsTheDac()
    {
        var client = new DacServerClient(StandIn.Url, DacTool.Utils.GetUserAgent());
        Assert.True(await client.Login(StandIn.OWNER, StandIn.OWNER_PASSWORD));

        DacInfoDto? info = await client.GetDacInfo(packed.DacId);

        Assert.Equal(0, packed.Result);
        Assert.True(info!.is_hosted);
        Assert.Equal(2, info.NumObjects);
    }

    [Fact]
    public async Task Create_WithoutCreateDacPermissionOrARegistration_Fails()
    {
        string output = PackedDac.TempFile();
        CreateOptions overLongName = packed.Create(StandIn.OWNER, StandIn.OWNER_PASSWORD, PackedDac.TempFile());
        (overLongName.Name, overLongName.Upload) = (new string('x', 300), false);

        Assert.Equal(1, await DacTools.CreateDac(packed.Create(StandIn.MEMBER, StandIn.MEMBER_PASSWORD, output)));
        Assert.False(File.Exists(output));
        Assert.Equal(1, await DacTools.CreateDac(overLongName));
    }

    [Fact]
    public async Task ListOrgs_NeedsTheRightPassword()
    {
        Assert.Equal(0, await DacTools.ListOrgs(new ListOrgsOptions { UserId = StandIn.OWNER, Password = StandIn.OWNER_PASSWORD, ServerUrl = StandIn.Url }));
        Assert.Equal(1, await DacTools.ListOrgs(new ListOrgsOptions { UserId = StandIn.OWNER, Password = "wrong", ServerUrl = StandIn.Url }));
    }

    [Fact]
    public async Task View_PassesTheTamperCheck_UntilAByteChanges()
    {
        string tampered = PackedDac.TempFile();
        byte[] bytes = File.ReadAllBytes(packed.DacFile);
        bytes[DacFileHeader.HEADER_LENGTH + 1] ^= 0xFF;
        File.WriteAllBytes(tampered, bytes);

        Assert.Equal(0, await DacTools.ViewDac(new ViewOptions { DacFilename = packed.DacFile, UserId = StandIn.OWNER, Password = StandIn.OWNER_PASSWORD, ServerUrl = StandIn.Url }));
        Assert.Equal(1, await DacTools.ViewDac(new ViewOptions { DacFilename = tampered, UserId = StandIn.OWNER, Password = StandIn.OWNER_PASSWORD, ServerUrl = StandIn.Url }));
    }

    [Fact]
    public async Task Extract_WritesEveryFileBackInItsFolder()
    {
        string output = Directory.CreateTempSubdirectory().FullName;
        ExtractOptions Options(string file) => new()
        {
            DacFilename = file, UserId = StandIn.OWNER, Password = StandIn.OWNER_PASSWORD, OutputFolder = output, ServerUrl = StandIn.Url,
        };
        byte[] bytes = File.ReadAllBytes(packed.DacFile);
        DacFileHeader header = DacFileHeader.Parse(bytes[..DacFileHeader.HEADER_LENGTH]);
        header.ServerUrl = "http://127.0.0.1:1";
        string otherServer = PackedDac.TempFile();
        File.WriteAllBytes(otherServer, [.. header.ToBytes(), .. bytes[DacFileHeader.HEADER_LENGTH..]]);

        Assert.Equal(1, await DacTools.Extract(Options(otherServer)));
        Assert.Empty(Directory.GetFileSystemEntries(output));
        Assert.Equal(0, await DacTools.Extract(Options(packed.DacFile)));
        foreach (string file in new[] { "notes.txt", Path.Combine("sub", "random.bin") })
        {
            Assert.Equal(File.ReadAllBytes(Path.Combine(packed.Folder, file)), File.ReadAllBytes(Path.Combine(output, file)));
        }
    }
}
