/*
 * Builds DCSHPDATA records with fixed values and writes them as binary seed files in the layout
 * that DCSH_SAE_Api reads. The file holds the record count and BINWay, then, for each record, its
 * numeric fields, one-byte flags and zero-padded fixed-width text, followed by a fresh IV and the
 * AES ciphertext of the private data plus the serial. Tests pass the same raw key bytes to Write
 * and to ImportSeeds.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using RALNEZO.CommLib;

namespace RALNEZO.Tests
{
	/// <summary>
	/// Writes DC seed files in the layout DCSH_SAE_Api reads (see its summary or the README).
	/// </summary>
	public static class SeedFile
	{
		public static DCSHPDATA Record(uint serial)
		{
			DCSHPDATA record = new DCSHPDATA();
			record.iSerialNumber = serial;
			// The interval of 60 is the value the tests read back as IInterval.
			record.iPrnLen = 6;
			record.iInterval = 60;
			record.iBirth = 1767225600;		// 2026-01-01
			record.iDeath = 1924992000;		// 2031-01-01
			record.cTokenType = (char)1;
			record.cHardwareToken = (char)7;
			record.chUserFirstName = Encoding.ASCII.GetBytes("first");
			record.chPrivateData = new byte[DCSH_SAE_Api.PrivateDataSize];
			for (int i = 0; i < record.chPrivateData.Length; i++)
				record.chPrivateData[i] = (byte)(serial + i);
			return record;
		}

		public static void Write(string path, byte[] key, params DCSHPDATA[] records)
		{
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			using (Aes aes = Aes.Create())
			{
				// BinaryWriter writes each int as four little-endian bytes.
				w.Write(records.Length);
				w.Write(DCSH_SAE_Api.BINWay);
				foreach (DCSHPDATA r in records)
				{
					w.Write(r.iSerialNumber);
					foreach (int value in new[] { r.iPrnLen, r.iInterval, r.iBirth, r.iDeath })
						w.Write(value);
					foreach (char flag in new[] { r.cTokenType, r.cHardwareToken, r.cAlgorithmSData, r.cAlgorithmToken })
						w.Write((byte)flag);
					w.Write(r.iState);
					foreach (char flag in new[] { r.cEnabled, r.cAssigned, r.cNextPrnMode, r.cPinDisabled })
						w.Write((byte)flag);
					w.Write(r.iLastLogin);
					// The text fields are 48, 24, 24 and 16 bytes wide.
					Text(w, r.chUserLoginID, 48);
					Text(w, r.chUserFirstName, 24);
					Text(w, r.chUserLastName, 24);
					foreach (int value in new[] { r.iMaxBadPins, r.iNextTokencodeModeThreshold, r.iMaxRepeateds, r.iMaxBadNextTokencodes,
						r.iPrecision, r.iLargeWindowSeconds, r.iMediumWindowSeconds, r.iSmallWindowSeconds })
						w.Write(value);
					Text(w, r.chReserved, 16);

					// The plaintext is the private data followed by the four bytes of the serial;
					// with the default PKCS7 padding, the ciphertext rounds up to the next
					// multiple of 16 bytes.
					byte[] plain = new byte[DCSH_SAE_Api.PrivateDataSize + 4];
					r.chPrivateData.CopyTo(plain, 0);
					BitConverter.GetBytes(r.iSerialNumber).CopyTo(plain, DCSH_SAE_Api.PrivateDataSize);
					// A new IV is made for each record and stored in front of that record's
					// ciphertext.
					aes.GenerateIV();
					w.Write(aes.IV);
					// The key argument overrides aes.Key, so the given bytes must be a valid AES
					// key length.
					using (ICryptoTransform encryptor = aes.CreateEncryptor(key, aes.IV))
						w.Write(encryptor.TransformFinalBlock(plain, 0, plain.Length));
				}
			}
		}

		static void Text(BinaryWriter w, byte[] text, int size)
		{
			w.Write(text);
			// Zero bytes pad the text to its width; text longer than the width makes the array
			// size negative, and the allocation throws OverflowException.
			w.Write(new byte[size - text.Length]);
		}
	}
}
