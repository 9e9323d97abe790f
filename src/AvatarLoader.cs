/*
 * Downloads avatar textures by URL with a small in-memory cache. GetAvatar answers at once from
 * the cache or with the default texture, or else queues the request; each frame Update starts at
 * most one coroutine, which downloads, caches and calls back. The static default texture comes
 * from the inspector field in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AvatarLoader : MonoBehaviour
{
	#region Static

	public static bool CachOnDisk = false;

	static Sprite _defaultSpriteStatic;
	static Texture2D _defaultTextureStatic;

	public static Sprite DefaultSprite 
	{
		// Built lazily from the texture Awake stores, so it must not be read before an
		// AvatarLoader has woken.
		get { return _defaultSpriteStatic ?? (_defaultSpriteStatic = CreateSprite(_defaultTextureStatic)); }
	}

	public static Texture2D DefaultTexture
	{
		get { return _defaultTextureStatic; }
	}

	static Queue<LoadItem> queueLoader = new Queue<LoadItem>();
	private static StaticQueue<String, Texture2D> cache = new StaticQueue<string, Texture2D>(25);

	public static void GetAvatar(string avatarURL, Action<Texture2D> callback)
	{
		if (callback == null)
		{
			return;
		}

		// URLs of three characters or fewer get the default texture right away, synchronously.
		if (avatarURL.Length > 3)
		{
			string hash = AFJsonRpc.GetMD5(avatarURL);
			Texture2D texture = cache[hash];
			if (texture == null)
			{
				queueLoader.Enqueue(new LoadItem()
									{
										hash = hash, 
										url = avatarURL, 
										callback = callback
									});
			}
			else
			{
				callback(texture);
			}
		}
		else
		{
			callback(_defaultTextureStatic);
		}
	}

	struct LoadItem
	{
		public string hash;
		public string url;
		public Action<Texture2D> callback;
	}

	public static Sprite CreateSprite(Texture2D texture)
	{
		return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}

	#endregion

	public Texture2D defaultTexture;

	void Awake()
	{
		_defaultTextureStatic = defaultTexture;
	}
	
	void Update()
	{
		if (queueLoader.Count > 0)
		{
			StartCoroutine(LoadAvatar(queueLoader.Dequeue()));
		}
	}
	
	IEnumerator LoadAvatar(LoadItem loadItem)
	{
		WWW www = new WWW(Uri.EscapeUriString(loadItem.url));
		
		yield return www;
		
		// On success the texture is cached under the URL's hash so later requests skip the
		// download; on error the caller gets defaultTexture.
		if (www.error == null && loadItem.callback != null)
		{
			cache[loadItem.hash] = www.texture;
			loadItem.callback(www.texture);
		}
		else
		{
			loadItem.callback(defaultTexture);
		}
		www.Dispose();
	}
}
