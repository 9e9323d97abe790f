/*
 * Static fields share session data across the game, such as names, avatar sprites and the network
 * protocol, next to small string and texture helpers.
 */
using System;
using System.Collections.Generic;
using Logic;
using UnityEngine;

public static class StaticHelpers
{
	public static string NetworkProtocol;
	
	public static string OpponentName;
	public static string MyName;
	
	public static Sprite MyAvatar;
	public static Sprite OppAvatar;
	public static Sprite DefaultAvatar;
	
	public static bool IsBT
	{
		get
		{
			return NetworkProtocol == "bt";
		}
	}
	
	public static bool FDRolled = false;
	
	public static float BTDiscoveryTimeout = 120;
	
	public static bool WasDCAtStart;
	
	public static Dictionary<int, string> OutCommands = new Dictionary<int, string>();
	
	public static string ToBase64(this string str)
	{
		Debug.LogError(str);
		// Keeps at most 40 characters and encodes their raw UTF-16 code units, two bytes each:
		// "abc" gives 6 bytes and an 8-character Base64 string.
		str = str.Length > 40 ? str.Substring(0, 40) : str;

		byte[] bytes = new byte[str.Length * sizeof(char)];
		System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
		return Convert.ToBase64String(bytes);
	}
	
	public static string FromBase64(this string str)
	{
		byte[] bytes = Convert.FromBase64String(str);
		// Reverses ToBase64 by reading each byte pair back as one char.
		char[] chars  = new char[bytes.Length / sizeof(char)];
		System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
		return new string(chars);
	}

	public static bool SendResponse = false;

	public static void SaveTextureToFile(Texture2D texture, string filename)
	{
		// Write failures are logged rather than thrown.
		try
		{
			string filepath = Application.persistentDataPath + "/" + (filename.EndsWith(".jpg") ? filename : filename + ".jpg");
			System.IO.File.WriteAllBytes(filepath, texture.EncodeToPNG());
		}
		catch (System.Exception ex)
		{
			Debug.LogException(ex);
		}
	}
}
