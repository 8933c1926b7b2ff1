/*
 * Caches one B2 account token per key pair and renews it when it is absent, failed or past its
 * local expiry. While the token is valid, GetToken returns it without locking. Otherwise callers
 * queue on a single-slot semaphore: the first one in calls AuthorizeApiKey, and the rest find the
 * fresh token on recheck. A failed authorization leaves the token null, so GetToken returns null
 * and the next call tries again.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ValraTor.DacCommon.Backblaze
{
    using Microsoft.Extensions.Logging;

    public class BackBlazeTokenManager
    {
        private ILogger _logger;
        private IHttpClientFactory _httpClientFactory;
        private BackBlazeToken? _token;
        /// <summary>
        /// Set locally to 23h45m after a successful authorization rather than read from the reply;
        /// MinValue forces a refresh.
        /// </summary>
        private DateTime tokenExpiration { get; set; } = DateTime.MinValue;
        private SemaphoreSlim authLock = new SemaphoreSlim(1);

        public BackBlazeTokenManager(ILogger logger, IHttpClientFactory httpClientFactory, string key_Id, string key_secret)
        {
            _httpClientFactory = httpClientFactory;
            _logger = logger;
            _keyId = key_Id;
            _secret = key_secret;
        }

        public string _keyId { get; private set; }
        public string _secret { get; private set; }
        public bool Authorized { get; private set; }

        public async Task<BackBlazeToken?> GetToken()
        {
            if (Authorized && (tokenExpiration > DateTime.UtcNow) && _token != null)
            {
                return _token;
            }

            try
            {
                await authLock.WaitAsync();
                // Rechecked under the lock, so a caller that waited while another refreshed finds
                // a valid token and skips a second authorization.
                if (_token == null || !Authorized || (tokenExpiration < DateTime.UtcNow))
                {
                    await AuthorizeApiKey();
                }
            }
            finally
            {
                // Releasing in finally frees the semaphore even when AuthorizeApiKey throws, so
                // later callers are not blocked for good.
                authLock.Release();
            }

            return _token;
        }

        /// <summary>
        /// Sends key id and secret as Basic credentials. It clears _token first so a failed attempt
        /// leaves no stale token. Example: a success at 10:00 UTC sets expiry to 09:45 the next
        /// day. A success status with a null body also ends unauthorized, but writes no log entry.
        /// </summary>
        private async Task AuthorizeApiKey()
        {
            _token = null;
            AuthAccountResponse? authResponse = null;

            string authString = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(_keyId + ":" + _secret));

            HttpClient client = _httpClientFactory.CreateClient();
            client.DefaultRequestHeaders.Add("Authorization", authString);

            HttpResponseMessage authResult = await client.GetAsync("https://api.backblazeb2.com/b2api/v3/b2_authorize_account");
            if (authResult.IsSuccessStatusCode)
            {
                authResponse = await authResult.Content.ReadFromJsonAsync<AuthAccountResponse>();
                if (authResponse != null)
                {
                    _token = new BackBlazeToken
                    {
                        apiUrl = authResponse.ApiInfo.StorageApi.ApiUrl,
                        downloadUrl = authResponse.ApiInfo.StorageApi.DownloadUrl,
                        auth_token = authResponse.AuthorizationToken
                    };
                    tokenExpiration = DateTime.UtcNow.AddHours(23).AddMinutes(45);
                    Authorized = true;
                    return;
                }
            }
            else
            {
                _logger.LogError($"Failed to authorize account -> {authResult.StatusCode}, {(await authResult.Content.ReadAsStringAsync())}");
            }

            Authorized = false;
            tokenExpiration = DateTime.MinValue;
        }
    }
}
