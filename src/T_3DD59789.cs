/*
 * Decodes a serialized byte blob into configuration values when the component wakes and checks
 * them on request. Awake supplies built-in bytes when none are serialized, then ParseData drops
 * the first 32 bytes, XORs the rest with a repeating key and reads fixed-width fields in order
 * through a shared cursor. Validate uses the parsed checksum flag, an optional adapter address and
 * two optional date bounds, and GetWaterMark chooses the text to show. s_assetConfig is set only
 * after parsing, so readers see parsed values.
 */
using UnityEngine;
using System;
using System.Net.NetworkInformation;
using System.Text;

using UnityEngine.SceneManagement;
using System.Linq;

[ExecuteInEditMode]
public class T_3DD59789 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake after parsing; the last instance to wake replaces any earlier one.
    /// </summary>
    public static T_3DD59789 s_assetConfig;
    #region Obsfucated Serializable Data
    /// <summary>
    /// Encoded source bytes. The first PROJECT_NAME_LENGTH bytes are skipped by Decrypt.
    /// </summary>
    public byte[] m_assetData;
    #endregion
    #region Data Positioning
    /// <summary>
    /// Width in bytes of both the company and watermark fields.
    /// </summary>
    static int COMPANY_NAME_LEGNTH = 64;
    /// <summary>
    /// Number of leading bytes Decrypt discards.
    /// </summary>
    static int PROJECT_NAME_LENGTH = 32;
    #endregion
    #region Deserialized Data
    private string m_companyName;
    private string m_watermarkText;
    private string m_macAddress;
    private uint m_specifiedDay;
    private uint m_specifiedMonth;
    private uint m_specifiedYear;
    private uint m_specifiedMinDay;
    private uint m_specifiedMinMonth;
    private uint m_specifiedMinYear;
    private uint m_buildNum;
    private uint m_crc;
    private bool m_crcFailed;
    /// <summary>
    /// Read cursor shared by BytesToString and BytesToUInt, reset to zero by ParseData.
    /// </summary>
    private int m_referencePosition;
    #endregion
    #region Encryption Key
    static byte[] m_KEY = new byte[] { 
		0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
		0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
	};
    #endregion
    #region Public Functions
    public bool Validate()
    {
        // A checksum mismatch from ParseData fails validation before any other check runs.
        if (m_crcFailed)
            return false;

        // The adapter check runs only when a non-empty address other than all zeros was parsed.
        if (m_macAddress != null && m_macAddress.Length > 0 && !m_macAddress.Equals("00-00-00-00-00-00"))
        {
            if (!ValidateMac())
                return false;
        }

        DateTime now = DateTime.Now;
        // Dates are packed as year*10000 + month*100 + day, so 2018-03-05 becomes 20180305 and
        // numeric order matches date order.
        long today = now.Year * 10000L + now.Month * 100L + now.Day;
        // A year below 2017 turns a bound off. The first date must not be later than today, and
        // the second must not be earlier than today.
        if (m_specifiedYear >= 2017)
        {
            if (m_specifiedYear * 10000L + m_specifiedMonth * 100L + m_specifiedDay > today)
                return false;
        }
        if (m_specifiedMinYear >= 2017)
        {
            if (m_specifiedMinYear * 10000L + m_specifiedMinMonth * 100L + m_specifiedMinDay < today)
                return false;
        }

        return true;
    }

    public string GetWaterMark()
    {
        // A non-zero build number overrides the watermark: the checksum is shown in hex, e.g.
        // 0x1A2B gives "Build: 1A2B".
        if (m_buildNum != 0)
        {
            string build = string.Format("Build: {0}", m_crc.ToString("X"));
            return build;
        }
        // Null, empty or "No Watermark" produce an empty string.
        if (m_watermarkText == null || m_watermarkText.Length == 0 || m_watermarkText.Equals("No Watermark"))
            return string.Empty;
        return m_watermarkText;
    }
    #endregion
    #region Private Functions
    private bool ValidateMac()
    {
        // Dashes are removed because PhysicalAddress.ToString gives hex digits without separators;
        // the comparison is exact and case-sensitive.
        string macString = m_macAddress.Replace("-", string.Empty);
        NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();

        // Iterate adapters, on any matching exit
        for (int i = 0; i < adapters.Length; i++)
        {
            PhysicalAddress address_ = adapters[i].GetPhysicalAddress();

            string adapterMac = address_.ToString();
            // Adapters without a hardware address are skipped.
            if (adapterMac == string.Empty)
                continue;

            if (adapterMac.Equals(macString))
                return true;
        }
        return false;
    }
    #endregion

    #region Unity Functions
    void Awake()
    {
        // Used only when nothing is serialized; parsing then runs on these built-in bytes.
        if (m_assetData == null || m_assetData.Length == 0)
        {
            // Editor defaults
            m_assetData = new byte[] {
                                        0xb2, 0x36, 0x7b, 0x11, 0x7d, 0x81, 0x8a, 0x9d, 0xd4, 0x45, 0x8a, 0x11, 0x6c, 0x82, 0x8b, 0x9e,
                                        0xf6, 0x54, 0xa8, 0x11, 0x5B, 0x83, 0x8c, 0x9f, 0x18, 0x63, 0xb7, 0x11, 0x4A, 0x84, 0x8d, 0x90,

                                        0xe4, 0x7e, 0x03, 0x72, 0x5b, 0x4f, 0x8f, 0x5e, 0xc8, 0x62, 0x56, 0x5c, 0x2c, 0x45, 0xf8, 0x5b,
		                                0xca, 0x13, 0x25, 0x36, 0x52, 0xa1, 0x08, 0x7b, 0xda, 0x14, 0x26, 0x37, 0x62, 0xc1, 0x78, 0x9b,

                                        0xaa, 0x11, 0x23, 0x34, 0x32, 0x21, 0xe8, 0x3b, 0xba, 0x12, 0x24, 0x35, 0x42, 0x31, 0xf8, 0x5b,
		                                0xca, 0x13, 0x25, 0x36, 0x52, 0xa1, 0x08, 0x7b, 0xda, 0x14, 0x26, 0x37, 0x62, 0xc1, 0x78, 0x9b,

                                        0xe4, 0x7e, 0x03, 0x63, 0x53, 0x55, 0x8d, 0x49, 0xd7, 0x73, 0x56, 0x5e, 0x42, 0x31, 0xf8, 0x5b,
		                                0xca, 0x13, 0x25, 0x36, 0x52, 0xa1, 0x08, 0x7b, 0xda, 0x14, 0x26, 0x37, 0x62, 0xc1, 0x78, 0x9b,

                                        0xaa, 0x11, 0x23, 0x34, 0x32, 0x21, 0xe8, 0x3b, 0xba, 0x12, 0x24, 0x35, 0x42, 0x31, 0xf8, 0x5b,
		                                0xca, 0x13, 0x25, 0x36, 0x52, 0xa1, 0x08, 0x7b, 0xda, 0x14, 0x26, 0x37, 0x62, 0xc1, 0x78, 0x9b,

                                        0x9a, 0x21, 0x0e, 0x04, 0x02, 0x0c, 0xd8, 0x0b, 0x97, 0x22, 0x14, 0x18, 0x72, 0x01, 0xd5, 0x6b,
                                        0xfa, 0x12, 0x25, 0x36, 0x52, 0xa3, 0x08, 0x7b, 0xda, 0x17, 0x26, 0x37, 0x62, 0xc5, 0x78, 0x9b,

                                        0xaa, 0x14, 0x23, 0x34, 0x32, 0x27, 0xe8, 0x3b, 0xba, 0x12, 0x24, 0x35, 0x42, 0x31, 0xf8, 0x5b,
                                        0xca, 0x13, 0x25, 0x36, 0x52, 0xa1, 0x08, 0x7b, 0xda, 0x05, 0x64, 0xd6, 0xc0,
                                   };
        }
        ParseData();
        s_assetConfig = this;
    }

    #endregion
    #region Data Types
    // http://stackoverflow.com/questions/472906/net-string-to-byte-array-c-sharp
    private string BytesToString(byte[] bytes, int length_)
    {
        StringBuilder _sb = new StringBuilder();
        for (int i = 0; i < length_; i++)
        {
            // Each byte becomes one char. Reading stops at the first zero byte, but the cursor
            // still moves the full width, so a 5-character name still uses 64 bytes.
            char c = (char)bytes[m_referencePosition + i];
            if (c == 0)
                break;
            _sb.Append(c);
        }
        m_referencePosition += length_;
        return _sb.ToString();
    }
    private uint BytesToUInt(byte[] bytes)
    {
        // Reads in machine byte order at the cursor, then advances by 4.
        uint result = System.BitConverter.ToUInt32(bytes, m_referencePosition);
        m_referencePosition += 4;
        return result;
    }
    #endregion

    /// <summary>
    /// Layout after decoding: 64 + 64 + 17 string bytes (145), then eleven 4-byte values, so the
    /// checksum occupies bytes 185 to 188. Fields must be read in this exact order because of the
    /// shared cursor.
    /// </summary>
    public void ParseData()
    {
        // Decrypt the bytes 
        byte[] localBytes = Decrypt(m_assetData);

        m_referencePosition = 0;

        // Watermark
        m_companyName = BytesToString(localBytes, COMPANY_NAME_LEGNTH);
        m_watermarkText = BytesToString(localBytes, COMPANY_NAME_LEGNTH);

        // Mac Address
        m_macAddress = BytesToString(localBytes, 17);

        m_specifiedDay = BytesToUInt(localBytes);
        m_specifiedMonth = BytesToUInt(localBytes);
        m_specifiedYear = BytesToUInt(localBytes);

        m_specifiedMinDay = BytesToUInt(localBytes);
        m_specifiedMinMonth = BytesToUInt(localBytes);
        m_specifiedMinYear = BytesToUInt(localBytes);

        m_buildNum = BytesToUInt(localBytes);
        BytesToUInt(localBytes);
        BytesToUInt(localBytes);
        BytesToUInt(localBytes);
        m_crc = BytesToUInt(localBytes);

        // Computes a checksum over the first 4 decoded bytes, seeded with 0xaa. A mismatch only
        // sets the flag; the parsed fields are kept.
        uint crcCheck = 0xaa;
        crcCheck = T_48B00382.MakeCrc32(crcCheck, localBytes, 0, 4);
        if (crcCheck != m_crc)
        {
            m_crcFailed = true;
        }
    }

    byte[] Decrypt(byte[] array_)
    {
        // The output is 32 bytes shorter than the input, and the key index starts at 0 for the
        // first kept byte. Input shorter than 32 bytes makes the array size negative and throws.
        byte[] retBytes = new byte[array_.Length - PROJECT_NAME_LENGTH];
        for (int i = 0; i < retBytes.Length; i++)
        {
            retBytes[i] = (byte)(array_[i + PROJECT_NAME_LENGTH] ^ m_KEY[i % m_KEY.Length]);
        }

        return retBytes;
    }
}
