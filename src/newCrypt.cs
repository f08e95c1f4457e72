using System;
using System.Security.Cryptography;
using System.Text;

public class newCrypt
{
	/// <summary>
	/// The SHA-1 of the UTF-8 text, as 40 lower-case hex digits.
	/// </summary>
	public static string Sha1(string _text) {
		return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(_text))).ToLower();
	}
}
