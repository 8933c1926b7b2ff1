using System.Net;
using System.Net.Http.Json;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using ValraTor.DacCommon;
using ValraTor.DacCommon.Backblaze;
using ValraTor.DacCommon.DacRecords;

public class StorageTests
{
    private readonly BackBlazeStorage _storage = StandIn.Services.GetRequiredService<BackBlazeStorage>();
    /// <summary>
    /// Each test gets its own random bytes, so every upload has a distinct SHA-1.
    /// </summary>
    private readonly byte[] _content = RandomNumberGenerator.GetBytes(1000);

    /// <summary>
    /// Uploads to the incoming bucket as a client does, and returns what storage answered.
    /// </summary>
    private async Task<B2FileInfo> UploadIncoming()
    {
        UploadUrlResponse upload = (await _storage.GetUploadUrl())!;
        using var request = new HttpRequestMessage(HttpMethod.Post, upload.UploadUrl) { Content = new ByteArrayContent(_content) };
        request.Content.Headers.ContentType = new("application/octet-stream");
        request.Headers.TryAddWithoutValidation("Authorization", upload.AuthorizationToken);
        // A fresh id under /incoming/ keeps uploads from different tests from sharing a name.
        request.Headers.Add("X-Bz-File-Name", "/incoming/" + DacUtils.CreateId());
        request.Headers.Add("X-Bz-Content-Sha1", Convert.ToHexStringLower(SHA1.HashData(_content)));
        HttpResponseMessage response = await new HttpClient().SendAsync(request);
        return (await response.Content.ReadFromJsonAsync<B2FileInfo>())!;
    }

    [Fact]
    public async Task UploadFile_IsAcceptedByStorage()
    {
        UploadUrlResponse upload = (await _storage.GetUploadUrl())!;

        Assert.True(await _storage.UploadFile(DacUtils.CreateId(), new MemoryStream(_content), Convert.ToHexStringLower(SHA1.HashData(_content)), upload));
    }

    [Fact]
    public async Task MoveFromIncoming_WithMatchingSha1_HostsTheFileAndRemovesTheIncomingOne()
    {
        B2FileInfo incoming = await UploadIncoming();
        string dacId = DacUtils.CreateId();

        // Passing the SHA-1 in upper case shows the match ignores case.
        B2FileInfo? hosted = await _storage.MoveFromIncoming(incoming.FileId, dacId, incoming.ContentSha1.ToUpper());

        Assert.NotNull(hosted);
        Assert.Equal((dacId + ".dac", incoming.ContentSha1), (hosted.FileName, hosted.ContentSha1));
        // The incoming file is gone after a move, so moving the same file id again throws instead
        // of returning null.
        await Assert.ThrowsAsync<HttpRequestException>(() => _storage.MoveFromIncoming(incoming.FileId, dacId, incoming.ContentSha1));
    }

    [Fact]
    public async Task MoveFromIncoming_WithOtherSha1_ReturnsNull()
    {
        B2FileInfo incoming = await UploadIncoming();

        // Forty zeros is well-formed SHA-1 hex that matches no content, so this checks the
        // mismatch path rather than input validation.
        Assert.Null(await _storage.MoveFromIncoming(incoming.FileId, DacUtils.CreateId(), new string('0', 40)));
    }

    [Fact]
    public async Task GetToken_RefusesBadKeysAndCachesGoodOnes()
    {
        var factory = StandIn.Services.GetRequiredService<IHttpClientFactory>();
        ILogger logger = StandIn.Services.GetRequiredService<ILogger<StorageTests>>();
        var refused = new BackBlazeTokenManager(logger, factory, "incoming-key-id", "wrong-secret");
        var accepted = new BackBlazeTokenManager(logger, factory, "hosted-key-id", "hosted-secret");

        Assert.Null(await refused.GetToken());
        BackBlazeToken? first = await accepted.GetToken();
        Assert.NotNull(first);
        // The same instance comes back, so the second call reuses the cached token instead of
        // authorizing again.
        Assert.Same(first, await accepted.GetToken());
    }

    [Fact]
    public async Task DownloadUrl_GetsTheHostedBytes_UntilTheFileIsDeleted()
    {
        string dacId = DacUtils.CreateId();
        B2FileInfo incoming = await UploadIncoming();
        B2FileInfo hosted = (await _storage.MoveFromIncoming(incoming.FileId, dacId, incoming.ContentSha1))!;
        var client = new HttpClient();

        Assert.Equal(_content, await client.GetByteArrayAsync(await _storage.GetDownloadUrl(hosted.FileId, dacId)));
        Assert.True(await _storage.DeleteFileId(hosted.FileId, dacId));
        // After deletion the download URL answers 404, and a second delete reports false rather
        // than throwing.
        HttpResponseMessage gone = await client.GetAsync(await _storage.GetDownloadUrl(hosted.FileId, dacId));
        Assert.Equal(HttpStatusCode.NotFound, gone.StatusCode);
        Assert.False(await _storage.DeleteFileId(hosted.FileId, dacId));
    }

    [Fact]
    public void DacEvent_FromRequest_TakesUserAgentAndAddress()
    {
        var ctx = new DefaultHttpContext();
        ctx.Request.Headers.UserAgent = "dactool/1.0.0";
        ctx.Connection.RemoteIpAddress = IPAddress.Parse("127.0.0.1");

        var dacEvent = new DacEvent(ctx);

        Assert.Equal(("dactool/1.0.0", "127.0.0.1"), (dacEvent.UserAgent, dacEvent.IpAddress));
    }
}
