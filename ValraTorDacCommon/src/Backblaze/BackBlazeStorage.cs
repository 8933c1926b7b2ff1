/*
 * Works with two B2 buckets through the v3 API, each with its own key and token manager. An upload
 * asks GetUploadUrl for an upload URL, then UploadFile stores the stream under an "/incoming/"
 * name. MoveFromIncoming checks the upload's SHA1, copies it into the hosted bucket as
 * "<dac_id>.dac" and deletes the incoming copy. Hosted files are served through short-lived signed
 * URLs from GetDownloadUrl or removed by DeleteFileId. Each call builds a fresh client from the
 * factory and sends the current token as the whole Authorization header value.
 */
using ValraTor.DacCommon.Backblaze;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Net.WebSockets;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace ValraTor.DacCommon.Backblaze
{
    using Microsoft.Extensions.Logging;

    public class BackBlazeStorage
    {
        private BackBlazeSecrets _secrets;
        private IHttpClientFactory _clientFactory;

        /// <summary>
        /// Only GetUploadUrl uses _incomingToken; the other public calls use _managementToken,
        /// which is built from the hosted key pair, and this includes reading and deleting incoming
        /// files.
        /// </summary>
        private BackBlazeTokenManager _incomingToken;
        private BackBlazeTokenManager _managementToken;
        private readonly ILogger _logger;

        public BackBlazeStorage(ILogger<BackBlazeStorage> logger, IHttpClientFactory clientFactory, DacServerConfig config)
        {
            _logger = logger;
            _secrets = config.backBlazeSecrets;
            _clientFactory = clientFactory;

            _incomingToken = new BackBlazeTokenManager(logger, clientFactory, _secrets.incoming_keyId, _secrets.incoming_secret);
            _managementToken = new BackBlazeTokenManager(logger, clientFactory, _secrets.hosted_keyId, _secrets.hosted_secret);
        }

        /// <summary>
        /// Returns null only when no token can be obtained; GetFromJsonAsync throws on a
        /// non-success status instead of returning null.
        /// </summary>
        public async Task<UploadUrlResponse?> GetUploadUrl()
        {
            BackBlazeToken? token = await _incomingToken.GetToken();
            if(token == null)
            {
                return null;
            }

            string url = $"{token.apiUrl}/b2api/v3/b2_get_upload_url?bucketId={_secrets.IncomingBucketId}";
            HttpClient client = _clientFactory.CreateClient();
            client.DefaultRequestHeaders.Clear();
            // The token goes in bare, with no scheme such as Bearer; TryAddWithoutValidation skips
            // the header's format check.
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", token.auth_token);
            UploadUrlResponse? response = await client.GetFromJsonAsync<UploadUrlResponse>(url);
            if (response != null)
            {
                return response;
            }

            return null;
        }

        /// <summary>
        /// Returns false after logging the ids and the reason when no token is available or the
        /// delete is refused; exceptions raised while sending still propagate.
        /// </summary>
        public async Task<bool> DeleteFileId(string fileId, string dac_id)
        {
            BackBlazeToken? token = await _managementToken.GetToken();
            if (token == null)
            {
                _logger.LogError($"Failed to delete from backblaze {fileId} {dac_id} => Bad Token");
                return false;
            }

            string url = $"{token.apiUrl}/b2api/v3/b2_delete_file_version?bucketId={_secrets.HostedBucketId}";
            HttpClient client = _clientFactory.CreateClient();
            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", token.auth_token);
            var req = new
            {
                fileName = dac_id + ".dac",
                fileId = fileId
            };

            HttpResponseMessage response = await client.PostAsJsonAsync(url, req);
            if (response != null && response.IsSuccessStatusCode)
            {
                return true;
            }
            _logger.LogError($"Failed to delete from backblaze {fileId} {dac_id} => {response?.StatusCode}");
            return false;
        }

        /// <summary>
        /// Builds a signed link to the hosted "&lt;dac_id&gt;.dac", scoped to that name as a prefix
        /// and valid for 60 seconds, so it must be used promptly. For dac_id "abc" it returns
        /// &lt;downloadUrl&gt;/file/&lt;HostedBucketName&gt;/abc.dac?Authorization=&lt;token&gt;.
        /// It returns null on a missing token, a refused request or an empty reply.
        /// </summary>
        public async Task<string?> GetDownloadUrl(string fileId, string dac_id)
        {
            BackBlazeToken? token = await _managementToken.GetToken();
            if(token == null)
            {
                return null;
            }
            string url = $"{token.apiUrl}/b2api/v3/b2_get_download_authorization";
            HttpClient client = _clientFactory.CreateClient();
            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", token.auth_token);


            var req = new
            {
                bucketId = _secrets.HostedBucketId,
                validDurationInSeconds = 60,
                fileNamePrefix = dac_id + ".dac",
            };
            HttpResponseMessage response = await client.PostAsJsonAsync(url, req);
            if (response.IsSuccessStatusCode)
            {
                var authResp = await response.Content.ReadFromJsonAsync<GetDownloadAuthResp>();
                if(authResp != null)
                {
                    return $"{token.downloadUrl}/file/{_secrets.HostedBucketName}/{dac_id}.dac?Authorization={authResp.authorizationToken}";                
                }
            }


            return null;
        }

        /// <summary>
        /// The copy happens only when the stored ContentSha1 equals sha1, ignoring case and
        /// surrounding spaces, so " ABC" matches "abc". The incoming file is deleted only after the
        /// copy succeeds, and the copy's info is returned whatever the delete reports. A missing
        /// token, a hash mismatch or a failed copy gives null.
        /// </summary>
        public async Task<B2FileInfo?> MoveFromIncoming(string incoming_fileId, string dac_id, string sha1)
        {
            BackBlazeToken? token = await _managementToken.GetToken();
            if (token == null)
            {
                return null;
            }

            B2FileInfo? incomingFileInfo = await GetFileInfoIncoming(incoming_fileId, token);
            if (incomingFileInfo != null && incomingFileInfo.ContentSha1.Trim().ToLower() == sha1.Trim().ToLower())
            {
                B2FileInfo? movedFile = await MoveFileFromIncomingToHosted(incomingFileInfo.FileId, dac_id, token);
                if (movedFile != null)
                {
                    await DeleteIncomingFile(incomingFileInfo, token);
                    return movedFile;
                }
            }
            return null;
        }

        /// <summary>
        /// Makes a server-side copy into the hosted bucket named "&lt;dac_id&gt;.dac".
        /// metadataDirective COPY carries the source's metadata over to the copy. The call returns
        /// the new file's record, or null on a non-success status.
        /// </summary>
        private async Task<B2FileInfo?> MoveFileFromIncomingToHosted(string fileId, string dac_id, BackBlazeToken token)
        {
            string url = $"{token.apiUrl}/b2api/v3/b2_copy_file";
            HttpClient client = _clientFactory.CreateClient();
            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", token.auth_token);

            var req = new
            {
                sourceFileId = fileId,
                destinationBucketId = _secrets.HostedBucketId,
                fileName = dac_id + ".dac",
                metadataDirective = "COPY"
            };

            var response = await client.PostAsJsonAsync(url, req);
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadFromJsonAsync<B2FileInfo>();
            }
            return null;
        }

        private async Task<bool> DeleteIncomingFile(B2FileInfo fileToDelete, BackBlazeToken token)
        {
            // This check pairs with UploadFile, which prefixes every name with "/incoming/". Any
            // other name throws before a request is sent, and the exception escapes
            // MoveFromIncoming.
            if (!fileToDelete.FileName.StartsWith("/incoming/"))
            {
                throw new Exception("Trying to delete file not in incoming!");
            }
            string url = $"{token.apiUrl}/b2api/v3/b2_delete_file_version";
            HttpClient client = _clientFactory.CreateClient();
            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", token.auth_token);
            var req = new
            {
                fileId = fileToDelete.FileId,
                fileName = fileToDelete.FileName,
            };
            var response = await client.PostAsJsonAsync(url, req);
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// It takes the caller's token, so one MoveFromIncoming run uses a single token. A
        /// non-success lookup throws from GetFromJsonAsync.
        /// </summary>
        private async Task<B2FileInfo?> GetFileInfoIncoming(string fileId, BackBlazeToken token)
        {
            string url = $"{token.apiUrl}/b2api/v3/b2_get_file_info?fileId={fileId}";
            HttpClient client = _clientFactory.CreateClient();
            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", token.auth_token);
            return await client.GetFromJsonAsync<B2FileInfo>(url);
        }

        /// <summary>
        /// Uses the upload token from the GetUploadUrl reply, not the account token. It adds the
        /// "/incoming/" prefix that DeleteIncomingFile requires, and a null sha1 sends an empty
        /// hash header. On refusal it logs the status and returns false.
        /// </summary>
        public async Task<bool> UploadFile(string filename, Stream filestream, string sha1, UploadUrlResponse uploadInfo)
        {
            // Create an HTTP client and set up the upload request
            var client = _clientFactory.CreateClient();
            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", uploadInfo.AuthorizationToken);
            client.DefaultRequestHeaders.TryAddWithoutValidation("X-Bz-File-Name", "/incoming/" + filename);
            client.DefaultRequestHeaders.TryAddWithoutValidation("X-Bz-Content-Sha1", sha1 ?? "");

            // Set up the file stream content
            var streamContent = new StreamContent(filestream);
            streamContent.Headers.TryAddWithoutValidation("Content-Type", "application/octet-stream");
            var response = await client.PostAsync(uploadInfo.UploadUrl, streamContent);
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            else
            {
                _logger.LogError($"Upload file failed: {response.StatusCode}");
            }
            return false;
        }
    }
}
