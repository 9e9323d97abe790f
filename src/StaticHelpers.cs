using System;
using System.Collections.Generic;
using Logic;
using UnityEngine;

/// <summary>
/// Process-wide state shared by the game's scenes and the network code.
/// </summary>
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
		string s = str;
		Debug.LogError(s);
		// Only the first 40 characters are encoded.
		s = s.Length > 40 ? s.Substring(0, 40) : s;

		// Takes the raw UTF-16 bytes, 2 per char; for example, 40 chars become 80 bytes and 108
		// Base64 characters. FromBase64 reverses this.
		byte[] texbuffer = new byte[s.Length * sizeof(char)];
		System.Buffer.BlockCopy(s.ToCharArray(), 0, texbuffer, 0, texbuffer.Length);
		return Convert.ToBase64String(texbuffer);
	}
	
	public static string FromBase64(this string str)
	{
		byte[] texbyte = Convert.FromBase64String(str);
		char[] texchr  = new char[texbyte.Length / sizeof(char)];
		System.Buffer.BlockCopy(texbyte, 0, texchr, 0, texbyte.Length);
		return new string(texchr);
	}

	public static bool SendResponse = false;

	public static void SaveTextureToFile(Texture2D texture, string filename)
	{
		try
		{
			// Adds ".jpg" unless it is already there.
			string filepath = Application.persistentDataPath + "/" + (filename.EndsWith(".jpg") ? filename : filename + ".jpg");
			System.IO.File.WriteAllBytes(filepath, texture.EncodeToPNG());
		}
		catch (System.Exception ex)
		{
			Debug.LogException(ex);
		}
	}
}
