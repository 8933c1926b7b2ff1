// Stand-in for the DAC server and for Backblaze B2, neither of which can be had on this machine.
// It answers the routes dactool calls and the b2api v3 calls that BackBlazeStorage and
// BackBlazeTokenManager make, keeps all state in memory and seeds users, orgs with their members'
// permissions, licenses and the storage key pairs from appsettings.json.
// Start: dotnet run --project stubs/DacServer --urls http://127.0.0.1:5080
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;
using System.Text;
using AutoMapper;
using ValraTor.DacCommon;
using ValraTor.DacCommon.Backblaze;
using ValraTor.DacCommon.Consts;
using ValraTor.DacCommon.DacRecords;
using ValraTor.DacCommon.Dtos;

DacServerStandIn.Build(args).Run();

/// <summary>
/// A seeded org with its members' permissions (Actor = e-mail).
/// </summary>
public class SeedOrg : OrganizationRecord
{
    public List<DacPermission> Members { get; set; } = new();
}

/// <summary>
/// One file version kept by the storage part.
/// </summary>
public record StoredFile(string FileId, string BucketId, string FileName, byte[] Content, string ContentSha1, DateTime Uploaded);

public record CopyFileRequest(string SourceFileId, string DestinationBucketId, string FileName);

public record DeleteFileRequest(string FileId, string FileName);

public record DownloadAuthRequest(string BucketId, int ValidDurationInSeconds, string FileNamePrefix);

public static class DacServerStandIn
{
    private const string SESSION_COOKIE = "dac_session";
    private static readonly IResult Forbidden = Results.StatusCode(StatusCodes.Status403Forbidden);

    /// <summary>
    /// Builds the app from the command line (--urls) and the seed beside the binary.
    /// </summary>
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Services.AddStandInStorage(builder.Configuration);
        WebApplication app = builder.Build();
        MapDacServer(app, builder.Configuration, app.Services.GetRequiredService<BackBlazeStorage>());
        MapStorage(app, app.Services.GetRequiredService<DacServerConfig>().backBlazeSecrets);
        return app;
    }

    /// <summary>
    /// Checks a request body by its annotations, as model binding does.
    /// </summary>
    private static bool IsValid(object dto) => Validator.TryValidateObject(dto, new ValidationContext(dto), null, true);

    private static string Sha1(byte[] content) => Convert.ToHexStringLower(SHA1.HashData(content));

    private static void MapDacServer(WebApplication app, IConfiguration seed, BackBlazeStorage storage)
    {
        IMapper mapper = new MapperConfiguration(cfg => cfg.AddProfile<AutoMappingProfile>()).CreateMapper();
        var users = seed.GetSection("Users").Get<Dictionary<string, string>>()!;
        var orgs = seed.GetSection("Orgs").Get<List<SeedOrg>>()!;
        var licenses = seed.GetSection("Licenses").Get<List<LicenseRecord>>()!;
        var sessions = new ConcurrentDictionary<string, string>();
        var dacs = new ConcurrentDictionary<string, DacRecord>();
        var signatures = new ConcurrentBag<LicenseSignatureRecord>();

        string Me(HttpContext ctx) => (string)ctx.Items["user_id"]!;
        DacRecord Dac(HttpContext ctx) => (DacRecord)ctx.Items["dac"]!;
        DacInfoDto Info(DacRecord dac, string user) => mapper.Map<DacInfoDto>(dac, opt => opt.Items["user_id"] = user);
        bool Reads(DacRecord dac, string user) => dac.Owners.Contains(user) || dac.Shared_With.Contains(user);
        DacPermission? Member(string orgId, string user) =>
            orgs.FirstOrDefault(org => org.OrgId == orgId)?.Members.FirstOrDefault(member => member.Actor == user);
        IEnumerable<LicenseRecord> Required(DacRecord dac) => licenses.Where(license => dac.RequiredLicenses.Contains(license.LicenseId));
        LicenseSignatureRecord? Signature(DacRecord dac, LicenseRecord license, string user) => signatures.FirstOrDefault(s =>
            s.DacId == dac.DacId && s.LicenseId == license.LicenseId && s.Revision == license.Revision && s.Signer == user);

        app.MapPost("/auth/login", (LoginDto login, HttpContext ctx) =>
        {
            if (!users.TryGetValue(login.email, out string? password) || password != login.password)
            {
                return Results.Unauthorized();
            }
            string session = DacUtils.CreateId();
            sessions[session] = login.email;
            ctx.Response.Cookies.Append(SESSION_COOKIE, session, new CookieOptions { HttpOnly = true });
            return Results.Ok();
        });

        RouteGroupBuilder api = app.MapGroup("").AddEndpointFilter(async (ctx, next) =>
        {
            if (ctx.HttpContext.Request.Cookies.TryGetValue(SESSION_COOKIE, out string? session) && sessions.TryGetValue(session, out string? user))
            {
                ctx.HttpContext.Items["user_id"] = user;
                return await next(ctx);
            }
            return Results.Unauthorized();
        });

        api.MapGet("/orgs", (HttpContext ctx) =>
        {
            var mine = orgs.Where(org => org.Members.Any(member => member.Actor == Me(ctx))).ToList<OrganizationRecord>();
            var page = new Pagination();
            return new PagedResultSet<OrgInfoDto>(page, mapper.Map<List<OrgInfoDto>>(mine.Skip(page.skip).Take(page.limit))) { TotalCount = mine.Count };
        });

        api.MapGet("/orgs/{org_id}/permissions", (string org_id, HttpContext ctx) =>
            Member(org_id, Me(ctx)) is { } member
                ? Results.Ok(new PermissionsDto { user_id = member.Actor, permissions = member.Permissions })
                : Forbidden);

        api.MapPost("/dacs", (RegisterDacDto dto, HttpContext ctx) =>
        {
            if (!IsValid(dto) || !dto.objects.All(IsValid))
            {
                return Results.BadRequest();
            }
            if (Member(dto.org_id, Me(ctx))?.HasPermission(ORG_PERMISSIONS_CONSTS.CREATE_DAC) != true)
            {
                return Forbidden;
            }
            DacRecord dac = mapper.Map<DacRecord>(dto);
            dacs[dac.DacId] = dac;
            return Results.Ok(Info(dac, Me(ctx)));
        });

        RouteGroupBuilder one = api.MapGroup("/dacs/{dac_id}").AddEndpointFilter(async (ctx, next) =>
        {
            if (!dacs.TryGetValue((string)ctx.HttpContext.GetRouteValue("dac_id")!, out DacRecord? dac))
            {
                return Results.NotFound();
            }
            ctx.HttpContext.Items["dac"] = dac;
            return await next(ctx);
        });

        one.MapGet("", (HttpContext ctx) => Info(Dac(ctx), Me(ctx)));

        one.MapPost("/validate", (ValidateDto dto, HttpContext ctx) => new ValidateResponseDto { IsValid = dto.hash == Dac(ctx).Hash });

        one.MapGet("/objects", (HttpContext ctx) =>
            mapper.Map<List<ObjectInfoDto>>(Dac(ctx).Objects.Where(obj => obj.IsPublic || Reads(Dac(ctx), Me(ctx)))));

        one.MapGet("/objects/{object_id}/key", (string object_id, HttpContext ctx) =>
        {
            DacRecord dac = Dac(ctx);
            DacObjectRecord? obj = dac.Objects.FirstOrDefault(o => o.Object_Id == object_id);
            if (obj == null)
            {
                return Results.NotFound();
            }
            if (!Reads(dac, Me(ctx)) || Required(dac).Any(license => Signature(dac, license, Me(ctx)) == null))
            {
                return Forbidden;
            }
            return Results.Ok(new KeyResponseDto { encryption_type = obj.Encryption_Type, encryption_parameters = obj.Encryption_Parameters });
        });

        one.MapGet("/licenses", (HttpContext ctx) => Required(Dac(ctx)).Select(license =>
        {
            DacLicenseDto dto = mapper.Map<DacLicenseDto>(license);
            if (Signature(Dac(ctx), license, Me(ctx)) is { } signature)
            {
                dto.IsSigned = true;
                dto.SignatureDate = signature.Timestamp;
            }
            return dto;
        }).ToList());

        one.MapPost("/licenses", (AddLicensesToDacDto dto, HttpContext ctx) =>
        {
            DacRecord dac = Dac(ctx);
            if (!dac.Owners.Contains(Me(ctx)))
            {
                return Forbidden;
            }
            if (dto.LicenseIds.Any(id => licenses.All(license => license.LicenseId != id)))
            {
                return Results.BadRequest();
            }
            dac.RequiredLicenses = dac.RequiredLicenses.Union(dto.LicenseIds).ToList();
            return Results.Ok(dac.RequiredLicenses);
        });

        one.MapPost("/licenses/{license_id}/{revision:int}", (string license_id, int revision, HttpContext ctx) =>
        {
            DacRecord dac = Dac(ctx);
            if (!Required(dac).Any(license => license.LicenseId == license_id && license.Revision == revision))
            {
                return Results.NotFound();
            }
            signatures.Add(new LicenseSignatureRecord
            {
                SignatureId = DacUtils.CreateId(), LicenseId = license_id, Revision = revision, DacId = dac.DacId, Signer = Me(ctx),
            });
            return Results.Ok();
        });

        one.MapGet("/upload", async (HttpContext ctx) =>
            Dac(ctx).Owners.Contains(Me(ctx)) ? Results.Ok(await storage.GetUploadUrl()) : Forbidden);

        one.MapPost("/upload", async (RegisterUploadDto dto, HttpContext ctx) =>
        {
            DacRecord dac = Dac(ctx);
            if (!dac.Owners.Contains(Me(ctx)))
            {
                return Forbidden;
            }
            B2FileInfo? moved = await storage.MoveFromIncoming(dto.file_id, dac.DacId, dto.sha1);
            if (moved == null)
            {
                return Results.BadRequest();
            }
            dac.HostedStorageId = moved.FileId;
            return Results.Ok(Info(dac, Me(ctx)));
        });
    }

    private static void MapStorage(WebApplication app, BackBlazeSecrets secrets)
    {
        var accountTokens = new ConcurrentDictionary<string, string>();
        var uploadTokens = new ConcurrentDictionary<string, string>();
        var downloadTokens = new ConcurrentDictionary<string, (DownloadAuthRequest Grant, DateTime Expires)>();
        var files = new ConcurrentDictionary<string, StoredFile>();
        string[] buckets = [secrets.IncomingBucketId, secrets.HostedBucketId];
        string[] keyPairs = [$"{secrets.incoming_keyId}:{secrets.incoming_secret}", $"{secrets.hosted_keyId}:{secrets.hosted_secret}"];

        string Self(HttpContext ctx) => $"{ctx.Request.Scheme}://{ctx.Request.Host}";
        B2FileInfo Info(StoredFile file) => new() { FileId = file.FileId, FileName = file.FileName, ContentSha1 = file.ContentSha1 };
        StoredFile Store(string bucketId, string name, byte[] content)
        {
            var file = new StoredFile(DacUtils.CreateId(), bucketId, name, content, Sha1(content), DateTime.UtcNow);
            files[file.FileId] = file;
            return file;
        }

        app.MapGet("/b2api/v3/b2_authorize_account", (HttpContext ctx) =>
        {
            string basic = ctx.Request.Headers.Authorization.ToString();
            string pair = basic.StartsWith("Basic ") ? Encoding.UTF8.GetString(Convert.FromBase64String(basic[6..])) : string.Empty;
            if (!keyPairs.Contains(pair))
            {
                return Results.Unauthorized();
            }
            string token = DacUtils.CreateId();
            accountTokens[token] = pair;
            return Results.Ok(new AuthAccountResponse
            {
                AccountId = "standin",
                AuthorizationToken = token,
                ApiInfo = new ApiInfo { StorageApi = new StorageApi { ApiUrl = Self(ctx), DownloadUrl = Self(ctx) } },
            });
        });

        app.MapPost("/b2api/v3/b2_upload_file/{bucketId}", async (string bucketId, HttpContext ctx) =>
        {
            if (!uploadTokens.TryGetValue(ctx.Request.Headers.Authorization.ToString(), out string? granted) || granted != bucketId)
            {
                return Results.Unauthorized();
            }
            using var body = new MemoryStream();
            await ctx.Request.Body.CopyToAsync(body);
            byte[] content = body.ToArray();
            if (string.IsNullOrEmpty(ctx.Request.ContentType)
                || !string.Equals(ctx.Request.Headers["X-Bz-Content-Sha1"], Sha1(content), StringComparison.OrdinalIgnoreCase))
            {
                return Results.BadRequest();
            }
            return Results.Ok(Info(Store(bucketId, Uri.UnescapeDataString(ctx.Request.Headers["X-Bz-File-Name"].ToString()), content)));
        });

        app.MapGet("/file/{bucketName}/{**fileName}", (string bucketName, string fileName, [Microsoft.AspNetCore.Mvc.FromQuery(Name = "Authorization")] string token) =>
        {
            string bucketId = bucketName == secrets.HostedBucketName ? secrets.HostedBucketId
                : bucketName == secrets.IncomingBucketName ? secrets.IncomingBucketId : string.Empty;
            if (!downloadTokens.TryGetValue(token, out var download) || download.Expires < DateTime.UtcNow
                || download.Grant.BucketId != bucketId || !fileName.StartsWith(download.Grant.FileNamePrefix))
            {
                return Results.Unauthorized();
            }
            StoredFile? file = files.Values.Where(f => f.BucketId == bucketId && f.FileName == fileName).MaxBy(f => f.Uploaded);
            return file == null ? Results.NotFound() : Results.Bytes(file.Content, "application/octet-stream");
        });

        RouteGroupBuilder b2 = app.MapGroup("/b2api/v3").AddEndpointFilter(async (ctx, next) =>
            accountTokens.ContainsKey(ctx.HttpContext.Request.Headers.Authorization.ToString()) ? await next(ctx) : Results.Unauthorized());

        b2.MapGet("/b2_get_upload_url", (string bucketId, HttpContext ctx) =>
        {
            if (!buckets.Contains(bucketId))
            {
                return Results.BadRequest();
            }
            string token = DacUtils.CreateId();
            uploadTokens[token] = bucketId;
            return Results.Ok(new UploadUrlResponse { BucketId = bucketId, UploadUrl = $"{Self(ctx)}/b2api/v3/b2_upload_file/{bucketId}", AuthorizationToken = token });
        });

        b2.MapGet("/b2_get_file_info", (string fileId) => files.TryGetValue(fileId, out StoredFile? file) ? Results.Ok(Info(file)) : Results.NotFound());

        b2.MapPost("/b2_copy_file", (CopyFileRequest copy) =>
            files.TryGetValue(copy.SourceFileId, out StoredFile? source) && buckets.Contains(copy.DestinationBucketId)
                ? Results.Ok(Info(Store(copy.DestinationBucketId, copy.FileName, source.Content)))
                : Results.BadRequest());

        b2.MapPost("/b2_delete_file_version", (DeleteFileRequest delete) =>
            files.TryGetValue(delete.FileId, out StoredFile? file) && file.FileName == delete.FileName && files.TryRemove(delete.FileId, out _)
                ? Results.Ok(delete)
                : Results.BadRequest());

        b2.MapPost("/b2_get_download_authorization", (DownloadAuthRequest grant) =>
        {
            string token = DacUtils.CreateId();
            downloadTokens[token] = (grant, DateTime.UtcNow.AddSeconds(grant.ValidDurationInSeconds));
            return new GetDownloadAuthResp { bucketId = grant.BucketId, fileNamePrefix = grant.FileNamePrefix, authorizationToken = token };
        });
    }
}
