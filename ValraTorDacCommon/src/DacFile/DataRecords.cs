/*
 * Binary parts of a DAC file: a fixed 4096-byte header of UTF-8 JSON padded with zero bytes, and
 * 7-byte object entries. Each type pairs a parser with a ToBytes writer that round-trip.
 */
using System;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ValraTor.DacCommon.DacFile
{
    public class DacFileHeader
    {
        public const int HEADER_LENGTH = 4096;

        [JsonPropertyName("magic_number")]
        public string MagicNumber { get; set; } = "AMBDAC";
        
        [JsonPropertyName("version")]
        public string Version { get; set; } = "1.0";

        [JsonPropertyName("metadata")]
        public string Metadata { get; set; } = string.Empty;

        [JsonPropertyName("dac_id")]
        public string DacId { get; set; } = string.Empty;
        
        [JsonPropertyName("server_url")]
        public string ServerUrl { get; set; } = string.Empty;

        /// <summary>
        /// Requires exactly 4096 bytes and strips the zero padding before parsing. Malformed JSON
        /// makes the deserializer throw JsonException, and a literal null gives ArgumentException.
        /// </summary>
        public static DacFileHeader Parse(byte[] headerBytes)
        {
            if(headerBytes == null || headerBytes.Length != HEADER_LENGTH)
            {
                throw new ArgumentException("Invalid Header");
            }

            DacFileHeader? header = JsonSerializer.Deserialize<DacFileHeader>(Encoding.UTF8.GetString(headerBytes).Replace("\0", ""));

            if (header == null)
            {
                throw new ArgumentException("Invalid Header");
            }

            return header;
        }

        public byte[] ToBytes()
        {
            byte[] buffer = new byte[HEADER_LENGTH];

            byte[] headerData = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(this));

            // Shrinks Metadata one character at a time until the JSON fits, which changes this
            // object. If Metadata empties while the JSON is still too long, Substring throws.
            while (headerData.Length > HEADER_LENGTH)
            {
                Metadata = Metadata.Substring(0, Metadata.Length - 1);
                headerData = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(this));
            }

            Array.Copy(headerData, buffer, headerData.Length);
            return buffer;
        }
    }
    
    public class DacFileObjectEntry
    {
        public const ushort INVALID_INDEX = 65535;
        
        /// <summary>
        /// The first 2 bytes hold the index and the next 5 bytes hold the length, both big-endian,
        /// so Length can be at most 2^40-1.
        /// </summary>
        public const int ENTRY_SIZE = 7;

        public ushort Index { get; set; } = INVALID_INDEX;
        public long Length { get; set; }
        
        public static DacFileObjectEntry FromBytes(byte[] bytes)
        {
			if (bytes.Length != ENTRY_SIZE) 
            {
				throw new Exception("Invalid Size");
			}
			
			ushort index = (ushort)(bytes[0] << 8 | bytes[1]);
            
			// bytes[2] is widened to long first, because an int shift by 32 wraps its count to 0
			// and would put the byte in the low bits.
			long size = ((long)bytes[2] << 32) | ((long)bytes[3] << 24) | ((long)bytes[4] << 16) | ((long)bytes[5] << 8) | bytes[6];

            return new DacFileObjectEntry { Index = index, Length = size };
        }
        
        public static byte[] Empty()
        {
            // Encodes Index 65535 (INVALID_INDEX) with length 0.
            return [255, 255, 0, 0, 0, 0, 0];
        }
        
        public byte[] ToBytes()
        {
            // Example: Index 1 and Length 300 give 0,1,0,0,0,1,44. Bits of Length above bit 40 are
            // dropped.
            return [(byte)(Index >> 8), (byte)Index, (byte)(Length >> 32), (byte)(Length >> 24),
                    (byte)(Length >> 16), (byte)(Length >> 8), (byte)Length];
        }
    }    
}
