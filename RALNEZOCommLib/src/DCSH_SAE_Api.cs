using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RALNEZO.CommLib
{
	/// <summary>
	/// Reads DC seed files and sets a record's values before it is stored. Every call returns 0 on success.
	/// Seed file (little-endian): int32 record count, int32 way (1), then fixed-size records of RecordSize bytes:
	/// uint32 iSerialNumber; int32 iPrnLen, iInterval, iBirth, iDeath; byte cTokenType, cHardwareToken,
	/// cAlgorithmSData, cAlgorithmToken; int32 iState; byte cEnabled, cAssigned, cNextPrnMode, cPinDisabled;
	/// int32 iLastLogin; chUserLoginID[48], chUserFirstName[24], chUserLastName[24] (ASCII, zero-padded);
	/// int32 iMaxBadPins, iNextTokencodeModeThreshold, iMaxRepeateds, iMaxBadNextTokencodes, iPrecision,
	/// iLargeWindowSeconds, iMediumWindowSeconds, iSmallWindowSeconds; chReserved[16]; IV[16]; and 48 bytes of
	/// AES-CBC (PKCS7) cipher text of the 32 bytes of private data followed by the uint32 serial number.
	/// The secret key file holds the AES key alone (16, 24 or 32 bytes).
	/// </summary>
	public class DCSH_SAE_Api
	{
		private const int DCSH_SEEDFILE_ERROR = 1;	// 种子文件不存在或格式错误
		private const int DCSH_KEY_ERROR = 2;		// 密钥文件不存在或密钥不能解密
		private const int DCSH_PARAM_ERROR = 3;		// 参数错误
		public const int BINWay = 1;
		public const int PrivateDataSize = 32;
		private const int RecordSize = 244;
		private const int HeaderSize = 8;

		private static readonly Dictionary<IntPtr, FileStream> files = new Dictionary<IntPtr, FileStream>();
		private static int lastHandle = 0;

		public static int DCSHSAInitBINRead(string seedsFilePath, out IntPtr hBinFile, out int recNums, out int way)
		{
			hBinFile = IntPtr.Zero;
			recNums = 0;
			way = 0;
			if (!File.Exists(seedsFilePath))
				return DCSH_SEEDFILE_ERROR;
			FileStream fs = File.OpenRead(seedsFilePath);
			BinaryReader reader = new BinaryReader(fs);
			if (fs.Length < HeaderSize)
			{
				fs.Close();
				return DCSH_SEEDFILE_ERROR;
			}
			int count = reader.ReadInt32();
			int fileWay = reader.ReadInt32();
			if (count < 0 || fileWay != BINWay || fs.Length < HeaderSize + (long)count * RecordSize)
			{
				fs.Close();
				return DCSH_SEEDFILE_ERROR;
			}
			lock (files)
			{
				hBinFile = new IntPtr(++lastHandle);
				files[hBinFile] = fs;
			}
			recNums = count;
			way = fileWay;
			return 0;
		}

		/// <summary>
		/// Fills token with record n (from 0), decrypting its private data with the key in secretKeyFilePath.
		/// </summary>
		public static int DCSHSAReadBINRec(string secretKeyFilePath, IntPtr hBinFile, DCSHPDATA token, int n, int way)
		{
			FileStream fs;
			lock (files)
			{
				if (token == null || way != BINWay || !files.TryGetValue(hBinFile, out fs))
					return DCSH_PARAM_ERROR;
			}
			if (n < 0 || HeaderSize + (long)(n + 1) * RecordSize > fs.Length)
				return DCSH_PARAM_ERROR;
			if (!File.Exists(secretKeyFilePath))
				return DCSH_KEY_ERROR;
			byte[] key = File.ReadAllBytes(secretKeyFilePath);

			fs.Seek(HeaderSize + (long)n * RecordSize, SeekOrigin.Begin);
			BinaryReader r = new BinaryReader(fs);
			token.iSerialNumber = r.ReadUInt32();
			token.iPrnLen = r.ReadInt32();
			token.iInterval = r.ReadInt32();
			token.iBirth = r.ReadInt32();
			token.iDeath = r.ReadInt32();
			token.cTokenType = (char)r.ReadByte();
			token.cHardwareToken = (char)r.ReadByte();
			token.cAlgorithmSData = (char)r.ReadByte();
			token.cAlgorithmToken = (char)r.ReadByte();
			token.iState = r.ReadInt32();
			token.cEnabled = (char)r.ReadByte();
			token.cAssigned = (char)r.ReadByte();
			token.cNextPrnMode = (char)r.ReadByte();
			token.cPinDisabled = (char)r.ReadByte();
			token.iLastLogin = r.ReadInt32();
			token.chUserLoginID = ReadText(r, 48);
			token.chUserFirstName = ReadText(r, 24);
			token.chUserLastName = ReadText(r, 24);
			token.iMaxBadPins = r.ReadInt32();
			token.iNextTokencodeModeThreshold = r.ReadInt32();
			token.iMaxRepeateds = r.ReadInt32();
			token.iMaxBadNextTokencodes = r.ReadInt32();
			token.iPrecision = r.ReadInt32();
			token.iLargeWindowSeconds = r.ReadInt32();
			token.iMediumWindowSeconds = r.ReadInt32();
			token.iSmallWindowSeconds = r.ReadInt32();
			token.chReserved = ReadText(r, 16);
			byte[] iv = r.ReadBytes(16);
			byte[] cipher = r.ReadBytes(48);

			byte[] plain;
			try
			{
				using (Aes aes = Aes.Create())
				using (ICryptoTransform decryptor = aes.CreateDecryptor(key, iv))
				{
					plain = decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
				}
			}
			catch (CryptographicException)
			{
				return DCSH_KEY_ERROR;
			}
			// 私有数据后是序列号，对不上说明密钥不对
			if (plain.Length != PrivateDataSize + 4 || BitConverter.ToUInt32(plain, PrivateDataSize) != token.iSerialNumber)
				return DCSH_KEY_ERROR;
			token.chPrivateData = new byte[PrivateDataSize];
			Array.Copy(plain, token.chPrivateData, PrivateDataSize);
			return 0;
		}

		public static int DCSHSAExitBINRead(IntPtr hBinFile)
		{
			FileStream fs;
			lock (files)
			{
				if (!files.TryGetValue(hBinFile, out fs))
					return DCSH_PARAM_ERROR;
				files.Remove(hBinFile);
			}
			fs.Close();
			return 0;
		}

		public static int DCSHSASetUserLogin(DCSHPDATA token, string userLogin)
		{
			if (token == null || userLogin == null || userLogin.Length > 48)
				return DCSH_PARAM_ERROR;
			token.chUserLoginID = Encoding.ASCII.GetBytes(userLogin);
			return 0;
		}

		/// <summary>
		/// Enables the token with its initial PIN, which is kept in chReserved.
		/// </summary>
		public static int DCSHSAEnableToken(DCSHPDATA token, string initPin)
		{
			if (token == null || initPin == null || initPin.Length > 16)
				return DCSH_PARAM_ERROR;
			token.cEnabled = (char)1;
			token.chReserved = Encoding.ASCII.GetBytes(initPin);
			return 0;
		}

		public static int DCSHSASetNextTokencodeModeThreshold(DCSHPDATA token, int threshold)
		{
			if (token == null)
				return DCSH_PARAM_ERROR;
			token.iNextTokencodeModeThreshold = threshold;
			return 0;
		}

		public static int DCSHSASetPinDisabledFlag(DCSHPDATA token, int flag)
		{
			if (token == null)
				return DCSH_PARAM_ERROR;
			token.cPinDisabled = (char)flag;
			return 0;
		}

		/// <summary>
		/// Fills the first 16 bytes of passWord with the token's emergency password: 16 ASCII digits from the
		/// MD5 of its private data and serial number.
		/// </summary>
		public static int DCSHSAGetUrgencyPassWord(DCSHPDATA token, byte[] passWord)
		{
			if (token == null || passWord == null || passWord.Length < 16)
				return DCSH_PARAM_ERROR;
			byte[] data = new byte[token.chPrivateData.Length + 4];
			token.chPrivateData.CopyTo(data, 0);
			BitConverter.GetBytes(token.iSerialNumber).CopyTo(data, token.chPrivateData.Length);
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(data);
				for (int i = 0; i < 16; i++)
					passWord[i] = (byte)('0' + hash[i] % 10);
			}
			return 0;
		}

		// 定长字段：去掉末尾的 0
		private static byte[] ReadText(BinaryReader r, int size)
		{
			byte[] field = r.ReadBytes(size);
			int len = Array.IndexOf(field, (byte)0);
			if (len < 0)
				len = size;
			byte[] text = new byte[len];
			Array.Copy(field, text, len);
			return text;
		}
	}
}
