using System.Net.Http.Headers;
using System.Net.Http.Json;
using AutoMapper;
using ValraTor.DacCommon;
using ValraTor.DacCommon.Backblaze;
using ValraTor.DacCommon.DacRecords;
using ValraTor.DacCommon.Dtos;

/// <summary>
/// Talks to a DAC server. The client keeps the session cookie that login sets and sends the user
/// agent with every request; a refused request answers false or null.
/// </summary>
public class DacServerClient
{
    private static readonly IMapper Mapper = new MapperConfiguration(cfg => cfg.AddProfile<AutoMappingProfile>()).CreateMapper();
    private readonly HttpClient _client;

    public DacServerClient(string serverUrl, string userAgent)
    {
        _client = new HttpClient { BaseAddress = new Uri(serverUrl.TrimEnd('/') + "/") };
        // Adding without validation lets a user agent that doesn't parse as product tokens still
        // be sent instead of throwing.
        _client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", userAgent);
    }

    public async Task<bool> Login(string user, string password)
    {
        // Only the status is checked. The session cookie the server sets stays in this client's
        // handler for later calls.
        HttpResponseMessage response = await _client.PostAsJsonAsync("auth/login", new LoginDto { email = user, password = password });
        return response.IsSuccessStatusCode;
    }

    public Task<PagedResultSet<OrgInfoDto>?> GetOrgs() => Get<PagedResultSet<OrgInfoDto>>("orgs");

    /// <summary>
    /// The id of the user's org whose id or name matches, null when none does.
    /// </summary>
    public async Task<string?> GetOrgId(string idOrName)
    {
        PagedResultSet<OrgInfoDto>? orgs = await GetOrgs();
        // A refused org list gives null. When several orgs share a name, the first match wins.
        return orgs?.data.FirstOrDefault(org => org.org_id == idOrName || org.name == idOrName)?.org_id;
    }

    public async Task<bool> CheckOrgPermission(string orgId, string permission)
    {
        PermissionsDto? granted = await Get<PermissionsDto>($"orgs/{orgId}/permissions");
        // A refused permissions request counts as no permission.
        return granted != null && new DacPermission { Actor = granted.user_id, Permissions = granted.permissions }.HasPermission(permission);
    }

    public Task<DacInfoDto?> RegisterDac(DacRecord record) => Post<DacInfoDto>("dacs", Mapper.Map<RegisterDacDto>(record));

    public Task<ValidateResponseDto?> Validate(string dacId, string hash) =>
        Post<ValidateResponseDto>($"dacs/{dacId}/validate", new ValidateDto { hash = hash });

    public Task<DacInfoDto?> GetDacInfo(string dacId) => Get<DacInfoDto>($"dacs/{dacId}");

    public Task<List<ObjectInfoDto>?> GetDacObjectInfo(string dacId) => Get<List<ObjectInfoDto>>($"dacs/{dacId}/objects");

    public Task<KeyResponseDto?> GetDacObjectKey(string dacId, string objectId) =>
        Get<KeyResponseDto>($"dacs/{dacId}/objects/{objectId}/key");

    public Task<List<DacLicenseDto>?> GetDacLicenses(string dacId) => Get<List<DacLicenseDto>>($"dacs/{dacId}/licenses");

    public async Task<bool> AgreeToLicense(string dacId, string licenseId, int revision)
    {
        HttpResponseMessage response = await _client.PostAsync($"dacs/{dacId}/licenses/{licenseId}/{revision}", null);
        return response.IsSuccessStatusCode;
    }

    /// <summary>
    /// Uploads the file to the storage URL the server hands out, then has the server host it.
    /// True once the server reports the DAC as hosted.
    /// </summary>
    public async Task<bool> UploadDacFile(string file, string dacId, string sha1)
    {
        UploadUrlResponse? upload = await Get<UploadUrlResponse>($"dacs/{dacId}/upload");
        if (upload == null)
        {
            return false;
        }

        await using FileStream fs = File.OpenRead(file);
        // The upload URL is absolute, so BaseAddress plays no part in this request.
        using var request = new HttpRequestMessage(HttpMethod.Post, upload.UploadUrl) { Content = new StreamContent(fs) };
        request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
        // The raw token has no scheme, which the typed Authorization header would reject.
        request.Headers.TryAddWithoutValidation("Authorization", upload.AuthorizationToken);
        // These are Backblaze B2 upload headers. The SHA-1 must be the lowercase hex of the whole
        // file, as Seal produces, or B2 rejects the body.
        request.Headers.Add("X-Bz-File-Name", $"/incoming/{dacId}.dac");
        request.Headers.Add("X-Bz-Content-Sha1", sha1);
        HttpResponseMessage uploaded = await _client.SendAsync(request);
        // A success whose body deserializes to null also ends with false.
        B2FileInfo? stored = uploaded.IsSuccessStatusCode ? await uploaded.Content.ReadFromJsonAsync<B2FileInfo>() : null;
        if (stored == null)
        {
            return false;
        }

        // Storage alone is not enough: the B2 file id and SHA-1 must be registered, and only
        // is_hosted true counts as hosted.
        DacInfoDto? info = await Post<DacInfoDto>($"dacs/{dacId}/upload", new RegisterUploadDto { file_id = stored.FileId, sha1 = sha1 });
        return info is { is_hosted: true };
    }

    /// <summary>
    /// A non-success status gives null without reading the body. A success body that isn't valid
    /// JSON for T throws.
    /// </summary>
    private async Task<T?> Get<T>(string uri) where T : class
    {
        HttpResponseMessage response = await _client.GetAsync(uri);
        return response.IsSuccessStatusCode ? await response.Content.ReadFromJsonAsync<T>() : null;
    }

    private async Task<T?> Post<T>(string uri, object body) where T : class
    {
        HttpResponseMessage response = await _client.PostAsJsonAsync(uri, body);
        return response.IsSuccessStatusCode ? await response.Content.ReadFromJsonAsync<T>() : null;
    }
}
