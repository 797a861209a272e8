/*
 * Encrypts and decrypts a date with Rijndael in CBC mode, keyed by the decimal serial number of a
 * disk volume, so the text decrypts back only where that volume reports the same serial.
 * EncryptDate formats the date as a short date string, encrypts it and returns Base64. DecryptDate
 * reverses those steps and parses the text back into a DateTime.
 */
using Microsoft.Win32;
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using EvreRex.MessageBox;
using System.IO;

internal sealed class VolumeDateCrypto
{
	#region Encryption Methods

	[DllImport("kernel32.dll")]
	private static extern long GetVolumeInformation (
		string driveName, System.Text.StringBuilder volumeNameBuffer,
		uint volumeNameBufferSize, ref uint volumeSerialNumber,
		ref uint maximumComponentLength, ref uint fileSystemFlags,
		System.Text.StringBuilder fileSystemNameBuffer,
		uint nFileSystemNameSize);		

	public static string EncryptText(string text, string password, string salt, string hashName, int iterations, string initVector, int keySize) {
		// The IV is the ASCII bytes of initVector and the key is the ASCII bytes of password, both
		// used directly with no derivation step.
		byte[] IV = System.Text.Encoding.ASCII.GetBytes(initVector);
		System.Text.Encoding.ASCII.GetBytes(salt);
		byte[] Val = System.Text.Encoding.UTF8.GetBytes(text);
		byte[] PassBytes = System.Text.Encoding.ASCII.GetBytes(password);
		RijndaelManaged RDel = new RijndaelManaged();
		RDel.Mode = System.Security.Cryptography.CipherMode.CBC;
		ICryptoTransform CryptoFormat = RDel.CreateEncryptor(PassBytes, IV);
		System.IO.MemoryStream MemStream = new System.IO.MemoryStream();
		CryptoStream CryptoStream = new CryptoStream(MemStream, CryptoFormat, CryptoStreamMode.Write);
		CryptoStream.Write(Val, 0, Val.Length);
		// FlushFinalBlock writes the last padded block, PKCS7 by default. Ciphertext length is the
		// plaintext rounded up to the next 16-byte multiple: a 10-byte date gives 16 bytes, or 24
		// Base64 characters.
		CryptoStream.FlushFinalBlock();
		byte[] Bytes = MemStream.ToArray();
		MemStream.Close(); CryptoStream.Close();
		string B = System.Convert.ToBase64String(Bytes);
		return B;
	}

	public static string DecryptText(string text, string password, string salt, string hashName, int iterations, string initVector, int keySize) {
		byte[] IV = System.Text.Encoding.ASCII.GetBytes(initVector);
		System.Text.Encoding.ASCII.GetBytes(salt);
		byte[] Value = System.Convert.FromBase64String(text);
		byte[] PassBytes = System.Text.Encoding.ASCII.GetBytes(password);
		RijndaelManaged RDel = new RijndaelManaged();
		RDel.Mode = System.Security.Cryptography.CipherMode.CBC;
		ICryptoTransform CryptoFormat = RDel.CreateDecryptor(PassBytes, IV);
		System.IO.MemoryStream MemStream = new System.IO.MemoryStream(Value);
		CryptoStream CryptoStream = new CryptoStream(MemStream, CryptoFormat, CryptoStreamMode.Read);
		// Decrypted output is never longer than the ciphertext, so a buffer of Value.Length bytes
		// is enough. Only the N bytes actually read are decoded.
		byte[] Bytes = new byte[Value.Length];
		int N = CryptoStream.Read(Bytes, 0, Bytes.Length);
		MemStream.Close(); CryptoStream.Close();
		string B = System.Text.Encoding.UTF8.GetString(Bytes, 0, N);
		return B;
	}

	#endregion

	#region Internal Methods

	/// <summary>
	/// Appends a fixed resource suffix to form the root path for GetVolumeInformation, then returns
	/// the serial as an unsigned decimal string. If the call fails, the serial stays 0 and "0" is
	/// returned.
	/// </summary>
	internal static String GetVolumeSerial(String value){	
		uint pVsn=0;
		uint pMcl=0;
		StringBuilder pVnb=new StringBuilder(256);
		uint pFSFlags=0;
		StringBuilder pFSNameBuf=new StringBuilder(256);
   
		value+=ResourceStrings.GetString(1450932699);
		GetVolumeInformation(value,pVnb,(uint)pVnb.Capacity,ref pVsn,ref pMcl,ref  pFSFlags,pFSNameBuf,(uint)pFSNameBuf.Capacity);
    
		return Convert.ToString(pVsn);
	}
	internal static String EncryptDate(DateTime value) {
		String s = value.ToShortDateString();
		// The volume serial serves as the password, with the same resource values and constants as
		// DecryptDate; both must stay in step or stored dates will not decrypt.
		String serial = GetVolumeSerial(ResourceStrings.GetString(1450932684));
		String salt = ResourceStrings.GetString(1450932676);
		String key = ResourceStrings.GetString(1450932724);
		int iter = 2;
		String name = ResourceStrings.GetString(1450932719);
		int keySize = 256;
		String res = EncryptText(s, serial, salt, key, iter, name, keySize);
		return res;
	}
	internal static System.DateTime DecryptDate(String value) {
		String s = GetVolumeSerial(ResourceStrings.GetString(1450932684));
		String salt = ResourceStrings.GetString(1450932676);
		String key = ResourceStrings.GetString(1450932724);
		int iter = 2;
		String name = ResourceStrings.GetString(1450932719);
		int keySize = 256;
		String res = DecryptText(value, s, salt, key, iter, name, keySize);
		// Short date formatting and Convert.ToDateTime both follow the current culture, so text
		// written under one culture's format may fail or parse differently under another.
		return System.Convert.ToDateTime(res);
	}

	#endregion
}
