/*
 * Implements the command-line verbs for creating, viewing and extracting DAC files and for listing
 * organizations, with CommandLine option classes mapped to static async handlers that return
 * process exit codes. Create logs in, resolves the organization, checks the create permission,
 * seals the folder through DacGenerator, registers the resulting record and optionally uploads the
 * file. View and Extract share one path: hash the whole file, parse the fixed-length header, and,
 * only when credentials are given and the header's server matches the requested one, log in and
 * have the server validate that hash before any metadata is fetched. Extract then requires every
 * license to be signed, writes each permitted object under the output folder and checks its hash.
 */
using CommandLine;
using System.Security.Cryptography;
using ValraTor.DacCommon;
using ValraTor.DacCommon.Consts;
using ValraTor.DacCommon.DacFile;
using ValraTor.DacCommon.DacRecords;
using ValraTor.DacCommon.Dtos;

/// <summary>
/// Options for the create verb, passed whole to CreateDac. Outputfile stays null when -o is omitted
/// and is handed to DacGenerator as is; the path actually written is read back from
/// generator.OutputFilename for the upload.
/// </summary>
[Verb("create", HelpText = "Create a DAC file and register with an Ambient Protect+ server.")]
public class CreateOptions
{
    [Option('o', "out", Required = false, HelpText = "Output file (DAC Id will be used if no file specified).")]
    public string? Outputfile { get; set; }

    /// <summary>
    /// Compression defaults to Auto and is passed unchanged to DacGenerator.Seal.
    /// </summary>
    [Option('c', "compress", Required = false, HelpText = "Compress files to save space [On, Off, Auto].", Default = CompressionType.Auto)]
    public CompressionType Compression { get; set;  }

    /// <summary>
    /// Without --upload, CreateDac stops after registration and never calls UploadDacFile.
    /// </summary>
    [Option("upload", Required = false, HelpText = "Upload and host the DAC on Ambient Protect+.", Default = false)]
    public bool Upload { get; set; }

    [Option('v', "verbose", Required = false, HelpText = "Prints all messages to standard output.", Default = false)]
    public bool Verbose { get; set; }
    [Option("path", Required = true, HelpText = "Path to files to include in DAC.")]
    public string Path { get; set; } = string.Empty;

    [Option("org", Required = true, HelpText = "Organization Id or Name to register this DAC with.")]
    public string Org { get; set; } = string.Empty;

    [Option('n', "name", Required = true, HelpText = "DAC Name.")]
    public string Name { get; set; }= string.Empty;

    [Option('d', "description", Required=false, HelpText = "DAC Description.")]
    public string Description { get; set; }= string.Empty;

    [Option('u', "user", Required = true, HelpText = "User to login as.")]
    public string User { get; set; }= string.Empty;

    [Option('p', "password", Required = true, HelpText = "Password for user.")]
    public string Password { get; set; }= string.Empty;

    [Option('s', "server", Required = true, HelpText = "Ambient Protect+ server.")]
    public string Server { get; set; }= string.Empty;
}

/// <summary>
/// Options for the view verb. User and password are also checked for blank values in ViewDac, and
/// the server given here must equal the one stored in the file's header or no login is sent.
/// </summary>
[Verb("view", HelpText = "View details of a DAC file.")]
public class ViewOptions
{
    [Option('f', "file", Required = true, HelpText = "DAC file to view.")]
    public string DacFilename { get; set; }= string.Empty;

    [Option('u', "user", Required = true, HelpText = "User to login as.")]
    public string UserId { get; set; }= string.Empty;

    [Option('p', "password", Required = true, HelpText = "Password for user.")]
    public string Password { get; set; }= string.Empty;

    [Option('s', "server", Required = true, HelpText = "Ambient Protect+ server the login is sent to; must match the file's.")]
    public string ServerUrl { get; set; }= string.Empty;
}

/// <summary>
/// Options for listorgs; user and password are optional to the parser, but ListOrgs still calls
/// Login with them, defaulting to empty strings, and returns 1 if that login fails.
/// </summary>
[Verb("listorgs", HelpText = "Get a list organizations from an Ambient Protect+ server.")]
public class ListOrgsOptions
{
    [Option('u', "user", Required = false, HelpText = "User Id")]
    public string UserId { get; set; }= string.Empty;

    [Option('p', "password", Required = false, HelpText = "User Password")]
    public string Password { get; set; }= string.Empty;

    [Option('s', "server", Required = true, HelpText = "User Password")] 
    public string ServerUrl { get; set; }= string.Empty;
}

/// <summary>
/// Options for extract; OutputFolder must already exist, since Extract checks for it and never
/// creates it, though subfolders for object paths are created beneath it.
/// </summary>
[Verb("extract", HelpText = "Extract data from a DAC file.")]
public class ExtractOptions
{
    [Option('f', "file", Required = true, HelpText = "DAC file to extract.")]
    public string DacFilename { get; set; }= string.Empty;

    [Option('u', "user", Required = true, HelpText = "User to login as.")]
    public string UserId { get; set; }= string.Empty;

    [Option('p', "password", Required = true, HelpText = "Password for user.")]
    public string Password { get; set; }= string.Empty;

    [Option('o', "output", Required = true, HelpText = "Folder to extract DAC contents to.")]
    public string OutputFolder { get; set; }= string.Empty;

    [Option('s', "server", Required = true, HelpText = "Ambient Protect+ server the login is sent to; must match the file's.")]
    public string ServerUrl { get; set; }= string.Empty;
}

/// <summary>
/// Static handlers, one per verb, each returning an exit code: 0 on success and 1 for most
/// failures; Extract also returns 2 for a missing file, and both Extract and ViewDac return 4 for
/// an unparsable header.
/// </summary>
public static class DacTools
{
    /// <summary>
    /// Runs the create verb. Every server check comes before the local folder is looked at, so a
    /// wrong --path is reported only after login, org lookup and permission check have succeeded.
    /// Each failure prints a message and returns 1.
    /// </summary>
    public static async Task<int> CreateDac(CreateOptions opts)
    {
        ConsoleWriter.WriteLine("Checking permissions...", ConsoleColor.Gray);
        DacServerClient client = new DacServerClient(opts.Server, DacTool.Utils.GetUserAgent());
        if (!await client.Login(opts.User, opts.Password))
        {
            ConsoleWriter.WriteLine("Login failed", ConsoleColor.Red);
            return 1;
        }
        ConsoleWriter.WriteKeyValue("Auth success for user", opts.User, ConsoleColor.Yellow, depth: 1);
        
        // The --org value is resolved to an org id; null covers both an unknown org and one the
        // user may not see, and either ends the run here.
        string? orgId = await client.GetOrgId(opts.Org);
        
        if (orgId == null)
        {
            ConsoleWriter.WriteLine("Org not found or forbidden.", ConsoleColor.Red);
            return 1;
        }
        ConsoleWriter.WriteKeyValue("Using OrgId", orgId, ConsoleColor.Yellow, depth: 1);
        
        // The permission is checked against the resolved orgId rather than the raw --org text.
        bool permission = await client.CheckOrgPermission(orgId, ORG_PERMISSIONS_CONSTS.CREATE_DAC);
        if (!permission)
        {
            ConsoleWriter.WriteLine($"User does not have create_dac permissions in org '{opts.Org}'", ConsoleColor.Red);
            return 1;
        }

        
        if (!Directory.Exists(opts.Path))
        {
            Console.WriteLine($"Path {opts.Path} not found");
            return 1;
        }
        
        // Seal returns the DacRecord that is registered next; the generator keeps the path it
        // wrote to in OutputFilename, which the upload step reads.
        DacGenerator generator = new DacGenerator(opts.Name, opts.Description, opts.Outputfile, opts.Path,
            opts.Server, orgId, opts.User);
        DacRecord record = await generator.Seal(opts.Compression);
        
        //upload the record
        DacInfoDto? result = await client.RegisterDac(record);
        // Registration happens whether or not --upload is set; a null result from RegisterDac
        // returns 1 before any upload, so the upload step only runs for a registered DAC.
        if (result != null)
        {
            ConsoleWriter.WriteKeyValue("Registered your DAC with Ambient Protect+ server. DAC Id", result.dac_id, ConsoleColor.Yellow, ConsoleColor.Green);
        }
        else
        {
            ConsoleWriter.WriteLine("Failed to register dac", ConsoleColor.Red);
            return 1;
        }
        
        if (opts.Upload)
        {
            ConsoleWriter.WriteLine("Uploading Dac", ConsoleColor.Gray);
            // The upload reuses the id and SHA-1 hash from the record returned by Seal rather than
            // recomputing them from the file on disk.
            bool uploaded = await client.UploadDacFile(generator.OutputFilename, record.DacId, record.HashSha1);
            ConsoleWriter.WriteLine(uploaded
                ? "Upload Success!"
                : "Upload Failed", ConsoleColor.Gray);
            // A failed upload returns 1 even though the DAC is already registered at this point.
            if (!uploaded)
                return 1;
        }
        return 0; 
    }
    
    
    /// <summary>
    /// Runs the extract verb. result starts at 0 and becomes 1 only when an extracted object fails
    /// its hash check; such failures don't stop the loop, so other objects are still written. Every
    /// other failure returns at once.
    /// </summary>
    public static async Task<int> Extract(ExtractOptions opts)
    {
        int result = 0;
        var dacFileInfo = new FileInfo(opts.DacFilename);
        if (!dacFileInfo.Exists)
        {
            ConsoleWriter.WriteLine("File Not Found",ConsoleColor.Red);
            return 2;
        }

        var folderInfo = new DirectoryInfo(opts.OutputFolder);
        if (!folderInfo.Exists)
        {
            ConsoleWriter.WriteLine("Output folder not found: " + opts.OutputFolder, ConsoleColor.Red);
            return 1;
        }

        // The file must hold at least HEADER_LENGTH bytes, otherwise ReadExactlyAsync below would
        // throw EndOfStreamException instead of printing this message.
        if (dacFileInfo.Length < DacFileHeader.HEADER_LENGTH)
        {
            Console.WriteLine("Invalid file, too short");
            return 1;
        }

        // The hash is taken over the whole file before the header is read and is later sent with
        // the DAC id for the tamper check. The stream is closed right after the header read; the
        // using declaration disposes it again at method end, which has no further effect.
        string localHash = await Crypto.HashFile(opts.DacFilename);
        using FileStream fs = File.OpenRead(opts.DacFilename);
        byte[] headerBytes = new byte[DacFileHeader.HEADER_LENGTH];
        await fs.ReadExactlyAsync(headerBytes);
        fs.Close();
        // The placeholder header is replaced by Parse; any exception from Parse is treated as a
        // corrupt file and returns 4.
        var header = new DacFileHeader();
        try
        {
            header = DacFileHeader.Parse(headerBytes);
        }
        catch (Exception)
        {
            ConsoleWriter.WriteLine("Failed opening DAC. DAC file appears corrupt", ConsoleColor.Red);
            return 4;

        }

        ConsoleWriter.WriteKeyValue("Viewing Dac", dacFileInfo.Name, ConsoleColor.Yellow, ConsoleColor.Gray);
        ConsoleWriter.WriteKeyValue("Identifier", header.MagicNumber, ConsoleColor.Yellow, ConsoleColor.Gray);
        ConsoleWriter.WriteKeyValue("Version", header.Version, ConsoleColor.Yellow, ConsoleColor.Gray);
        ConsoleWriter.WriteKeyValue("Dac ID", " " + header.DacId, ConsoleColor.Yellow, ConsoleColor.Gray);
        ConsoleWriter.WriteKeyValue("Server", " " + header.ServerUrl, ConsoleColor.Yellow, ConsoleColor.Gray);

        // With either credential blank, only the header fields above are shown and the method
        // returns 0 without extracting anything.
        if (!string.IsNullOrWhiteSpace(opts.UserId) && !string.IsNullOrWhiteSpace(opts.Password))
        {
            // The header's server and --server must agree, ignoring trailing slashes and letter
            // case, before any password is sent; a header value ending in "/" matches the same
            // address typed without it.
            if (!string.Equals(header.ServerUrl.TrimEnd('/'), opts.ServerUrl.TrimEnd('/'), StringComparison.OrdinalIgnoreCase))
            {
                ConsoleWriter.WriteLine("DAC file names another server than " + opts.ServerUrl + ". Login not sent.", ConsoleColor.Red);
                return 1;
            }
            // The client is built from opts.ServerUrl, which the check above has tied to the
            // file's header.
            var client = new DacServerClient(opts.ServerUrl, DacTool.Utils.GetUserAgent());

            if (!await client.Login(opts.UserId, opts.Password))
            {
                ConsoleWriter.WriteLine("Login failed", ConsoleColor.Red);
                return 1;
            }

            ConsoleWriter.WriteKeyValue("Auth Success for user", opts.UserId, ConsoleColor.Yellow, ConsoleColor.Gray, 1);
            ConsoleWriter.WriteKeyValue("Getting data from server", header.ServerUrl, ConsoleColor.Yellow, ConsoleColor.Gray, 1);

            // Validation uses the whole-file hash computed before the header was parsed; a null
            // response is treated the same as IsValid false and returns 1.
            ValidateResponseDto? validation = await client.Validate(header.DacId, localHash);
            if (validation is { IsValid: true })
            {
                ConsoleWriter.WriteKeyValue("Checking file for tampering", "PASSED", ConsoleColor.Yellow, ConsoleColor.Gray, 1);
            }
            else
            {
                ConsoleWriter.WriteKeyValue("Checking file for tampering", "FAILED CHECK", ConsoleColor.Yellow, ConsoleColor.Gray, 1);
                return 1;

            }
            
            // These lookups don't depend on each other; a null object list becomes empty so the
            // listing below can count it, and a null license list skips the license step entirely.
            DacInfoDto? dacInfo = await client.GetDacInfo(header.DacId);
            List<ObjectInfoDto>? objects = await client.GetDacObjectInfo(header.DacId);
            List<DacLicenseDto>? licenses = await client.GetDacLicenses(header.DacId);
            
            if (objects == null)
                objects = new List<ObjectInfoDto>();
            
            if (licenses != null)
            {

                // allLicensesSigned is recomputed on each pass: it starts true and is ANDed with
                // every license's IsSigned, so one unsigned license forces another pass. After an
                // agreement the list is refetched into licenses; the foreach keeps walking the
                // list it started on and the next outer pass checks the refetched one, keeping the
                // old list if the refetch is null. The loop ends only when a pass finds every
                // license signed or the user presses C.
                bool allLicensesSigned = false;
                ConsoleWriter.WriteLine($"Found {licenses.Count} Licenses", ConsoleColor.Gray, depth: 2);                
                while (!allLicensesSigned)
                {
                    allLicensesSigned = true;

                    foreach (DacLicenseDto license in licenses)
                    {
                        allLicensesSigned &= license.IsSigned;

                        ConsoleWriter.WriteKeyValue(
                            key:license.License.Title ?? "",
                            value:license.IsSigned ? $"signed {license.SignatureDate}" : "unsigned",
                            license.IsSigned ? ConsoleColor.Green : ConsoleColor.Red,
                            ConsoleColor.Gray,
                            depth: 3);
                    
                        if (!license.IsSigned)
                        {
                            ConsoleWriter.WriteLine("This DAC cannot be extracted without agreeing to all licenses",
                                ConsoleColor.Red);

                            bool waitingToSign = true;
                            
                            while (waitingToSign)
                            {
                                ConsoleWriter.WriteLine("License: " + license.License.Title, ConsoleColor.Yellow);
                                ConsoleWriter.WriteLine("Do you agree to this license? [V]iew Full License [A]gree [C]ancel", ConsoleColor.White);
                                // ReadKey(true) reads one key without echoing it. C returns 1 at
                                // once, A signs this license and leaves the prompt, V prints the
                                // body and prompts again, and any other key prints a blank line
                                // and prompts again.
                                ConsoleKeyInfo ck = Console.ReadKey(true);
                            
                                switch (ck.Key)
                                {
                                    case ConsoleKey.C:
                                        return 1;

                                    case ConsoleKey.A:
                                        ConsoleWriter.WriteLine("Signing agreement", ConsoleColor.Gray);
                                        // The result of AgreeToLicense isn't checked here; the
                                        // refetch below decides whether the license now counts as
                                        // signed.
                                        await client.AgreeToLicense(header.DacId, license.License.LicenseId, license.License.Revision);
                                        waitingToSign = false;
                                        licenses = await client.GetDacLicenses(header.DacId) ?? licenses;
                                        break;

                                    case ConsoleKey.V:
                                        ConsoleWriter.WriteLine(license.License.Body, ConsoleColor.Yellow);
                                        break;
                                    default:
                                        ConsoleWriter.WriteLine("");
                                        break;
                                }
                            }
                        }
                    }
                }

                if (!allLicensesSigned)
                    return 1;

            }

            // Objects are listed and extracted only when GetDacInfo returned data; dacInfo.dac_id,
            // not the header id, is used to request each object key.
            if (dacInfo != null)
            {
                ConsoleWriter.WriteKeyValue("Creator", dacInfo.created_by, ConsoleColor.Yellow, ConsoleColor.Gray, 2);
                ConsoleWriter.WriteKeyValue("Timestamp", $"{dacInfo.creation_timestamp} ", ConsoleColor.Yellow, ConsoleColor.Gray, 2);
                ConsoleWriter.WriteLine($"Objects: {objects.Count}", ConsoleColor.Gray, depth: 2);

                foreach (ObjectInfoDto obj in objects)
                {
                    ConsoleWriter.WriteKeyValue("Id", obj.object_id, ConsoleColor.Yellow, ConsoleColor.Gray, 3);
                    ConsoleWriter.WriteKeyValue("Path", obj.path, ConsoleColor.Yellow, ConsoleColor.Gray, 4);
                    ConsoleWriter.WriteKeyValue("Name", obj.name, ConsoleColor.Yellow, ConsoleColor.Gray, 4);
                    ConsoleWriter.WriteKeyValue("Description", obj.description, ConsoleColor.Yellow, ConsoleColor.Gray, 4);
                    ConsoleWriter.WriteKeyValue("Mime Type", obj.mime_type, ConsoleColor.Yellow, ConsoleColor.Gray, 4);
                    ConsoleWriter.WriteKeyValue("Size", DacUtils.ConvertBytesToSize(obj.length), ConsoleColor.Yellow, ConsoleColor.Gray, 4);
                    
                    ConsoleWriter.WriteKeyValue("Is Compressed", obj.compressed ? "Yes" : "No", ConsoleColor.Yellow, ConsoleColor.Gray, 4);

                    // Objects not marked extractable are listed and skipped. For the others, a
                    // null key skips the object with no message.
                    if (obj.allow_extraction)
                    {
                        KeyResponseDto? key = await client.GetDacObjectKey(dacInfo.dac_id, obj.object_id);
                        if (key!=null)
                        {
                            ConsoleWriter.WriteKeyValue("Protection", key.encryption_type, ConsoleColor.Yellow, ConsoleColor.Gray, 4);

                            // The first character of obj.path is dropped before combining, so
                            // "/docs" becomes "docs" under the output folder; Path.Combine returns
                            // a rooted second part unchanged and would drop the output folder.
                            // GetFullPath resolves any ".." segments so the containment check sees
                            // the real target.
                            string folderPath = Path.GetFullPath(Path.Combine(opts.OutputFolder, obj.path.Substring(1)));
                            if (!IsWithinFolder(folderPath, opts.OutputFolder))
                            {
                                ConsoleWriter.WriteLine("Final path: " + folderPath + " looks suspicions. Skipping extraction.", ConsoleColor.Red, depth:4);
                                continue;

                            }
                            // The name is checked separately, since one containing ".." or
                            // separators could leave folderPath; a name resolving to folderPath
                            // itself, such as ".", is also rejected because IsWithinFolder treats
                            // equal paths as inside.
                            string outputFile = Path.GetFullPath(Path.Combine(folderPath, obj.name));
                            if (!IsWithinFolder(outputFile, folderPath) ||
                                string.Equals(Path.TrimEndingDirectorySeparator(outputFile), Path.TrimEndingDirectorySeparator(folderPath), StringComparison.Ordinal))
                            {
                                ConsoleWriter.WriteLine("Final path: " + outputFile + " looks suspicions. Skipping extraction.", ConsoleColor.Red, depth:4);
                                continue;
                            }

                            // Missing folders are created on demand; a failure to create one skips
                            // only this object.
                            try
                            {
                                if (!Directory.Exists(folderPath))
                                    Directory.CreateDirectory(folderPath);
                            }
                            catch (Exception)
                            {
                                ConsoleWriter.WriteLine("Failed to create folder: " + folderPath + ". Skipping extraction." , ConsoleColor.Red, depth: 4);
                                continue;
                            }

                            using FileStream outStream = File.Open(outputFile, FileMode.Create);
                            // The output stream above uses FileMode.Create, so an existing file at
                            // that path is overwritten. TryExtractObjectFromDac is given the
                            // object's offset and length within the DAC file, the key's encryption
                            // type and parameters, and the compressed flag, and writes into that
                            // stream.
                            bool extracted = await DacUtils.TryExtractObjectFromDac(
                                opts.DacFilename,                               //source file
                                obj.offset,                                     //offset
                                obj.length,                                     //length
                                key.encryption_type,                            //encryption type
                                key.encryption_parameters!,                     //encryption params
                                outStream,
                                obj.compressed);

                            // The stream is closed before the file is hashed so all written bytes
                            // are on disk and the file can be reopened for reading.
                            outStream.Close();

                            //Verify file hash
                            string localHashToCheck = await Crypto.HashFile(outputFile);
                            ConsoleWriter.WriteKeyValue("Output Size", DacUtils.ConvertBytesToSize(new FileInfo(outputFile).Length), ConsoleColor.Yellow, ConsoleColor.Gray, 4);
                            // Success needs both a true result from extraction and a hash equal to
                            // obj.hash by exact string comparison, so hash text differing only in
                            // case would fail. On failure the written file is deleted and the run
                            // will end with 1, but the remaining objects are still processed.
                            if (extracted && localHashToCheck == obj.hash)
                            {

                                ConsoleWriter.WriteLine("Valid Hash - File extracted successfully", ConsoleColor.Green, depth: 4);
                                    
                            }
                            else
                            {
                                ConsoleWriter.WriteLine("Invalid Hash", ConsoleColor.Red, 4);
                                ConsoleWriter.WriteKeyValue("Expected SHA256", obj.hash, ConsoleColor.Red, ConsoleColor.Gray, 5);
                                ConsoleWriter.WriteKeyValue("   Found SHA256", localHashToCheck, ConsoleColor.Red, ConsoleColor.Gray, 5);
                                File.Delete(outputFile);
                                result = 1;

                            }
                        }
                    }
                    else
                    {
                        ConsoleWriter.WriteLine("Object is not allowed to be extracted", ConsoleColor.Red, 4);
                    }
                }
            }
                


        }
        else
        {
            // Without both credentials, the server from the header is printed as a hint and
            // Extract returns 0.
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine("Please specify a user id and password to retrieve additional data from Ambient Protect+ server: "+header.ServerUrl);
            Console.ResetColor();
        }


        return result;
    }

    /// <summary>
    /// Returns true when path lies in or equals baseFolder. Both are made absolute and given a
    /// trailing separator before a case-sensitive prefix test, so a base of "/tmp/out" becomes
    /// "/tmp/out/" and rejects "/tmp/outside/a", while "/tmp/out" itself and "/tmp/out/x" pass.
    /// </summary>
    private static bool IsWithinFolder(string path, string baseFolder)
    {
        string basePath = Path.GetFullPath(baseFolder);
        if (!Path.EndsInDirectorySeparator(basePath))
            basePath += Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(path);
        if (!Path.EndsInDirectorySeparator(fullPath))
            fullPath += Path.DirectorySeparatorChar;
        return fullPath.StartsWith(basePath, StringComparison.Ordinal);
    }

    /// <summary>
    /// Lists organizations visible to the logged-in user as name and id pairs; null names or ids
    /// print as empty strings. A null response prints nothing and still returns 0.
    /// </summary>
    public static async Task<int> ListOrgs(ListOrgsOptions opts)
    {
        DacServerClient client = new DacServerClient(opts.ServerUrl, DacTool.Utils.GetUserAgent());
        if (!await client.Login(opts.UserId, opts.Password))
        {
            Console.WriteLine("Login failed");
            return 1;
        }
        Console.WriteLine("   Auth Success for user: "+opts.UserId);
        

        var response = await client.GetOrgs();
        if (response != null)
        {
            foreach (OrgInfoDto org in response.data)
            {
                ConsoleWriter.WriteKeyValue(org.name??"", org.org_id??"", ConsoleColor.Yellow,ConsoleColor.Gray, depth: 0);
            }
        }

        return 0;
        
    }

    /// <summary>
    /// Runs the view verb with the same header read, server match, login and tamper check as
    /// Extract, but it only prints metadata and never fetches keys or licenses or writes files.
    /// With blank credentials it returns 0 after showing the header.
    /// </summary>
    public static async Task<int> ViewDac(ViewOptions opts)
    {
        var dacFileInfo = new FileInfo(opts.DacFilename);
        if (!dacFileInfo.Exists)
        {
            ConsoleWriter.WriteLine("File Not Found", ConsoleColor.Red);
            return 1;
        }

        if (dacFileInfo.Length < DacFileHeader.HEADER_LENGTH)
        {
            Console.WriteLine("Invalid file, too short");
            return 1;
        }

        // As in Extract, the whole file is hashed before the header is parsed; this value is what
        // Validate receives.
        string hash = await Crypto.HashFile(opts.DacFilename);
        using FileStream fs = File.OpenRead(opts.DacFilename);
        byte[] headerBytes = new byte[DacFileHeader.HEADER_LENGTH];

        //read serialized header
        await fs.ReadExactlyAsync(headerBytes);  
        fs.Close();
        
        //deserialize header
        var header = new DacFileHeader();
        try
        {
            header = DacFileHeader.Parse(headerBytes);
        }
        catch (Exception)
        {
            ConsoleWriter.WriteLine("Failed opening DAC. DAC file appears corrupt", ConsoleColor.Red);
            return 4;
        }

        ConsoleWriter.WriteKeyValue("Viewing Dac", dacFileInfo.Name, ConsoleColor.Yellow, ConsoleColor.Gray);
        ConsoleWriter.WriteKeyValue("Identifier", header.MagicNumber, ConsoleColor.Yellow,ConsoleColor.Gray);
        ConsoleWriter.WriteKeyValue("Version", header.Version, ConsoleColor.Yellow, ConsoleColor.Gray);
        ConsoleWriter.WriteKeyValue("Dac ID", " " + header.DacId, ConsoleColor.Yellow, ConsoleColor.Gray);
        ConsoleWriter.WriteKeyValue("Server", " " + header.ServerUrl, ConsoleColor.Yellow,ConsoleColor.Gray);

        if (!string.IsNullOrWhiteSpace(opts.UserId) && !string.IsNullOrWhiteSpace(opts.Password))
        {
            // No login is sent when the header names a different server; the comparison ignores
            // trailing slashes and case.
            if (!string.Equals(header.ServerUrl.TrimEnd('/'), opts.ServerUrl.TrimEnd('/'), StringComparison.OrdinalIgnoreCase))
            {
                ConsoleWriter.WriteLine("DAC file names another server than " + opts.ServerUrl + ". Login not sent.", ConsoleColor.Red);
                return 1;
            }
            var client = new DacServerClient(opts.ServerUrl, DacTool.Utils.GetUserAgent());

            if (!await client.Login(opts.UserId, opts.Password))
            {
                ConsoleWriter.WriteLine("Login failed", ConsoleColor.Red);
                return 1;
            }

            ConsoleWriter.WriteKeyValue("Auth Success for user", opts.UserId, ConsoleColor.Yellow, ConsoleColor.Gray, 1);
            ConsoleWriter.WriteKeyValue("Getting data from server", header.ServerUrl, ConsoleColor.Yellow, ConsoleColor.Gray, 1);

            // A null validation response counts as failed and ends the view with 1 before any
            // metadata is fetched.
            ValidateResponseDto? validation = await client.Validate(header.DacId, hash);
            if (validation != null && validation.IsValid)
            {
                ConsoleWriter.WriteKeyValue("Checking file for tampering", "PASSED", ConsoleColor.Green, ConsoleColor.Gray, 1);
            }
            else
            {
                ConsoleWriter.WriteKeyValue("Checking file for tampering", "FAILED", ConsoleColor.Green, ConsoleColor.Gray, 1);
                return 1;

            }
            
            DacInfoDto? dacInfo = await client.GetDacInfo(header.DacId);
            List<ObjectInfoDto>? objects = await client.GetDacObjectInfo(header.DacId);

            // A null object list is shown as zero objects; when GetDacInfo returns null nothing is
            // printed beyond the tamper check.
            if (objects == null)
                objects = new List<ObjectInfoDto>();

            if (dacInfo != null)
            {
                ConsoleWriter.WriteKeyValue("Creator", dacInfo.created_by, ConsoleColor.Yellow, ConsoleColor.Gray, 1);
                ConsoleWriter.WriteKeyValue("Timestamp", $"{dacInfo.creation_timestamp}", ConsoleColor.Yellow, ConsoleColor.Gray, 1);
                ConsoleWriter.WriteKeyValue("Objects", $"{objects.Count}", ConsoleColor.Yellow, ConsoleColor.Gray, 1);

                foreach (ObjectInfoDto obj in objects)
                {
                    ConsoleWriter.WriteKeyValue("Id", obj.object_id, ConsoleColor.Yellow, ConsoleColor.Gray, 2);
                    ConsoleWriter.WriteKeyValue("Path", obj.path, ConsoleColor.Yellow, ConsoleColor.Gray, 3);
                    ConsoleWriter.WriteKeyValue("Name", obj.name, ConsoleColor.Yellow, ConsoleColor.Gray, 3);
                    ConsoleWriter.WriteKeyValue("Description", obj.description, ConsoleColor.Yellow, ConsoleColor.Gray, 3);
                    ConsoleWriter.WriteKeyValue("IsCompressed", $"{obj.compressed}", ConsoleColor.Yellow, ConsoleColor.Gray, 3);
                    ConsoleWriter.WriteKeyValue("CanExtract", $"{obj.allow_extraction}", ConsoleColor.Yellow, ConsoleColor.Gray, 3);
                    ConsoleWriter.WriteKeyValue("Mime", obj.mime_type, ConsoleColor.Yellow, ConsoleColor.Gray, 3);
                    ConsoleWriter.WriteKeyValue("Size", DacUtils.ConvertBytesToSize(obj.length), ConsoleColor.Yellow, ConsoleColor.Gray, 3);
                }
            }
        }
        else
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine("Please specify a user id and password to retrieve additional data from Ambient Protect+ server: " + header.ServerUrl);
            Console.ResetColor();
        }
    
        return 0;
    }
}
