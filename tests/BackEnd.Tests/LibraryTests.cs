using System.ComponentModel.DataAnnotations;
using AutoMapper;
using ValraTor.DacCommon;
using ValraTor.DacCommon.DacFile;
using ValraTor.DacCommon.DacRecords;
using ValraTor.DacCommon.Dtos;

public class AutoMappingProfileTests
{
    private static readonly IMapper Mapper = new MapperConfiguration(cfg => cfg.AddProfile<AutoMappingProfile>()).CreateMapper();

    private static DacRecord Record() => new()
    {
        Owners = ["owner@example.com"],
        Shared_With = ["reader@example.com"],
        Objects =
        [
            new DacObjectRecord { Length = 100, IsPublic = true },
            new DacObjectRecord { Length = 200, IsPublic = true },
            new DacObjectRecord { Length = 3_000_000_000 },
        ],
    };

    [Theory]
    [InlineData("owner@example.com", 3, 3_000_000_300)]
    [InlineData("reader@example.com", 3, 3_000_000_300)]
    [InlineData("outsider@example.com", 2, 300)]
    public void DacInfo_CountsObjectsTheUserMaySee(string user, int count, long size)
    {
        DacInfoDto info = Mapper.Map<DacInfoDto>(Record(), opt => opt.Items["user_id"] = user);

        Assert.Equal(count, info.NumObjects);
        Assert.Equal(size, info.ObjectSize);
    }

    [Fact]
    public void DacInfo_WithoutUser_CountsNothing()
    {
        DacInfoDto info = Mapper.Map<DacInfoDto>(Record());

        Assert.Equal(0, info.NumObjects);
        Assert.Equal(0, info.ObjectSize);
    }

    [Fact]
    public void Configuration_HasOneMapPerTypePair()
    {
        var config = new MapperConfiguration(cfg => cfg.AddProfile<AutoMappingProfile>());

        Assert.IsNotType<DuplicateTypeMapConfigurationException>(Xunit.Record.Exception(config.AssertConfigurationIsValid));
    }

    [Fact]
    public void Registration_RoundTrip_KeepsEveryObjectValue()
    {
        var sent = new RegisterObjectDto
        {
            mime_Type = "text/plain",
            hash = new string('a', 64),
            encryption_type = "AES256",
            encryption_parameters = new() { ["key"] = "k", ["iv"] = "i" },
            path = "/sub",
            name = "a.txt",
            length = 42,
            offset = 7,
            compressed = true,
        };

        DacRecord record = Mapper.Map<DacRecord>(new RegisterDacDto { dac_id = "d", org_id = "o", objects = [sent] });
        RegisterObjectDto back = Mapper.Map<RegisterDacDto>(record).objects.Single();
        ObjectInfoDto info = Mapper.Map<ObjectInfoDto>(record.Objects.Single());

        Assert.Equal(("d", "o"), (record.DacId, record.OrgId));
        Assert.Equal(sent.object_id, back.object_id);
        Assert.Equal(sent.object_id, info.object_id);
        Assert.Equal(("text/plain", "text/plain"), (back.mime_Type, info.mime_type));
        Assert.Equal(sent.hash, back.hash);
        Assert.Equal(sent.encryption_parameters, back.encryption_parameters);
        Assert.Equal((42L, 7L, true, "/sub", "a.txt"), (info.length, info.offset, info.compressed, info.path, info.name));
    }

    [Fact]
    public void Feedback_MapsToRecordAndBack()
    {
        FeedbackRecord created = Mapper.Map<FeedbackRecord>(new CreateFeedbackDto { platform = new PlatformDetails { Os = "linux" } });
        FeedbackRecord stored = Mapper.Map<FeedbackRecord>(new FeedbackDto { feedback_id = "f", platform = new PlatformDetailsDto { os = "linux" } });
        FeedbackDto back = Mapper.Map<FeedbackDto>(stored);

        Assert.Equal("linux", created.Platform.os);
        Assert.Equal(("f", "linux"), (back.feedback_id, back.platform.os));
    }
}

public class DacFileTests
{
    [Fact]
    public void Header_RoundTrip_KeepsValues()
    {
        var header = new DacFileHeader { DacId = "org.dac", ServerUrl = "http://127.0.0.1:5080", Metadata = "m" };

        byte[] bytes = header.ToBytes();
        DacFileHeader parsed = DacFileHeader.Parse(bytes);

        Assert.Equal(DacFileHeader.HEADER_LENGTH, bytes.Length);
        Assert.Equal(("AMBDAC", "1.0", "org.dac", "http://127.0.0.1:5080", "m"),
            (parsed.MagicNumber, parsed.Version, parsed.DacId, parsed.ServerUrl, parsed.Metadata));
    }

    [Fact]
    public void Header_Parse_RefusesWrongLength()
    {
        byte[] bytes = new DacFileHeader().ToBytes();

        Assert.Throws<ArgumentException>(() => DacFileHeader.Parse(bytes[..4095]));
    }

    [Fact]
    public void Header_WithOverLongMetadata_IsTrimmedToOneBlock()
    {
        var header = new DacFileHeader { DacId = "org.dac", Metadata = new string('x', 5000) };

        byte[] bytes = header.ToBytes();

        Assert.Equal(DacFileHeader.HEADER_LENGTH, bytes.Length);
        Assert.True(header.Metadata.Length < 4096);
        Assert.Equal(header.Metadata, DacFileHeader.Parse(bytes).Metadata);
    }

    [Fact]
    public void ObjectEntry_RoundTrip_KeepsIndexAndLargeLength()
    {
        var entry = new DacFileObjectEntry { Index = 258, Length = (1L << 32) + 5 };

        DacFileObjectEntry parsed = DacFileObjectEntry.FromBytes(entry.ToBytes());

        Assert.Equal((258, (1L << 32) + 5), (parsed.Index, parsed.Length));
        Assert.Equal(DacFileObjectEntry.INVALID_INDEX, DacFileObjectEntry.FromBytes(DacFileObjectEntry.Empty()).Index);
    }
}

public class ValidationTests
{
    [Fact]
    public void EmailList_TakesUpToMaxAddresses()
    {
        var rule = new EmailListValidationAttribute(2);

        Assert.True(rule.IsValid(new List<string> { "a@example.com", "b@example.com" }));
        Assert.False(rule.IsValid(new List<string> { "a@example.com", "b@example.com", "c@example.com" }));
        Assert.False(rule.IsValid(new List<string> { "not-an-address" }));
    }

    [Fact]
    public void StringList_TakesUpToMaxCountOfShortEntries()
    {
        var rule = new StringListValidationAttribute(2, 3);

        Assert.True(rule.IsValid(new List<string> { "abc", "de" }));
        Assert.False(rule.IsValid(new List<string> { "a", "b", "c" }));
        Assert.False(rule.IsValid(new List<string> { "abcd" }));
    }

    [Fact]
    public void HasPermission_IgnoresCaseAndRefusesBlank()
    {
        var permission = new DacPermission { Permissions = ["create_dac", " "] };

        Assert.True(permission.HasPermission("CREATE_DAC"));
        Assert.False(permission.HasPermission("manage_users"));
        Assert.False(permission.HasPermission(" "));
    }

    [Fact]
    public void UpdateDac_TakesABlankDescription()
    {
        var update = new UpdateDacDto { name = "n", description = "" };

        Assert.True(Validator.TryValidateObject(update, new ValidationContext(update), null, true));
    }
}
