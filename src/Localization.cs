/*
 * Defines the game's languages and loads their text and resources. Each Language maps a suffix
 * such as "_DE" onto resource paths, fills a dictionary from a MessageAsset, and falls back to
 * unsuffixed resources when a localized one is missing. The Localization singleton builds the
 * language table and loads English on first access. ChangeLanguage unloads the old language, loads
 * the new one and raises LanguageChanged; unless a handler marks sprite text as updated, it then
 * refreshes every SpriteText. The current language is a static field.
 */
using System.Collections.Generic;
using UnityEngine;

public class Language
{
	private const string ItemPrefabsPathTemplate = "Prefabs/Items/{0}";

	public string name;
	public string suffix;
	public string dirSuffix;
	public System.Globalization.CultureInfo cultureInfo;
	public string dateFormat;
	public bool invertYesNo;
	public int languageId;

	public Dictionary<string, string> messages;

	public Language(int langid, string name, string suffix, string culInfo, string dateFormat, bool invertYesNo)
	{
		languageId = langid;
		this.name = name;
		this.suffix = suffix;
		this.dateFormat = dateFormat;
		this.invertYesNo = invertYesNo;
		// dirSuffix drops a leading underscore: "_DE" becomes "DE", null or empty gives an empty
		// string, and a suffix without an underscore is kept as it is.
		if (string.IsNullOrEmpty(suffix))
		{
			dirSuffix = string.Empty;
		}
		else if (suffix[0] == '_')
		{
			dirSuffix = suffix.Substring(1, suffix.Length - 1);
		}
		else
		{
			dirSuffix = suffix;
		}
		
		// An unknown or null culture name throws. The catch leaves cultureInfo null, so the
		// current culture is used instead.
		try
		{
			cultureInfo = System.Globalization.CultureInfo.GetCultureInfo(culInfo);
		}
		catch {}

		if  (cultureInfo == null)
		{
			cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
		}

		messages = new Dictionary<string, string>();
	}


	private static readonly string MESSAGES = "MessagesAssets/messages{0}" ;
	/// <summary>
	/// path is a format string with one {0} slot. With "_DE", MESSAGES tries
	/// "MessagesAssets/messages_DE" and falls back to "MessagesAssets/messages". For English the
	/// suffix is null, and Format turns it into an empty string, so both paths are the same.
	/// </summary>
	public string GetLocalizedPath(string path)
	{
		if ((Resources.Load(string.Format(path, suffix)) as MessageAsset) == null)
		{
			return string.Format(path, string.Empty);
		}
		else
		{
			return string.Format(path, suffix);
		}
	}
		
	public void Load()
	{
		// Clearing first keeps messages from an earlier Load out of the dictionary.
		messages.Clear();

		string messagesPath = GetLocalizedPath(MESSAGES);
		
		MessageAsset  msg = Resources.Load(messagesPath) as MessageAsset;

		if (msg == null)
		{
			Debug.Log("IS NULL  " + messagesPath);
		}

		if(msg != null && msg.Messages != null)
		{
			for (int i = 0; i < msg.Messages.Count; i++)
			{
				// Dictionary.Add throws on a duplicate id, which stops the load partway through.
				messages.Add(msg.Messages[i].id, msg.Messages[i].msg);
			}
		}
	}

	
	public void Unload()
	{
		messages.Clear();
	}


	public string this[string id]
	{
		get { return GetMessage(id); }
	}

	public string GetMessage(string id)
	{
		// A missing id returns an empty string, not null.
		if (messages.ContainsKey(id))
			return messages[id];
		else

			return string.Empty;
	}

	public UnityEngine.Object LoadLocalizedResource(string prefabName, System.Type type)
	{
		UnityEngine.Object prefab = null;
		// The suffixed name, such as "Prefabs/Items/X_DE", is tried first, then the plain name. A
		// warning is logged only when both fail.
		if (!string.IsNullOrEmpty(suffix))
		{
			string localizedName = prefabName + suffix;
			prefab = Resources.Load (localizedName, type);
			if (prefab != null) return prefab;
		}
		prefab = Resources.Load (prefabName, type);
		if (prefab == null)
			UnityEngine.Debug.LogWarning(string.Format("Localized resource \"{0}\" not found.", prefabName));

		return prefab;
	}

	public UnityEngine.Object LoadLocalizedItem(string skinName, System.Type type)
	{
		return LoadLocalizedResource(string.Format(ItemPrefabsPathTemplate, skinName), type);
	}


	public UnityEngine.Object LoadLocalizedItem(string skinName)
	{
		return LoadLocalizedItem(skinName, typeof(GameObject));
	}

	public Texture2D GetLocalizedBestiaryTexture(int pageId)
	{
		// pageId is zero-based: page 0 loads "papier1".
		return GetLocalizedBestiaryTexture(string.Format("papier{0}", pageId+1));
	}

	public Texture2D GetLocalizedBestiaryTexture(string fileName)
	{
		string path = null;
		Texture2D texture = null;
		if (string.IsNullOrEmpty(suffix))
		{
			path = string.Format("Textures/bestiariusz/{0}", fileName);
			texture = Resources.Load(path, typeof(Texture2D)) as Texture2D;
			if (texture == null)
			{
				UnityEngine.Debug.LogWarning(string.Format("Localized bestiary texture \"{0}\", path \"{1}\" not found", fileName, path));
			}
			return texture;
		}
		

		// Localized textures are in a subfolder named by dirSuffix, for example
		// Textures/bestiariusz/DE/papier1. If that is missing, the shared folder is tried.
		path = string.Format("Textures/bestiariusz/{0}/{1}", dirSuffix, fileName);
		texture = Resources.Load(path, typeof(Texture2D)) as Texture2D;
		if (texture == null)
		{
			UnityEngine.Debug.LogWarning(string.Format("Localized bestiary texture \"{0}\", path \"{1}\" not found...loading default", fileName, path));
			path = string.Format("Textures/bestiariusz/{0}", fileName);
			texture = Resources.Load(path, typeof(Texture2D)) as Texture2D;
			if (texture == null)
			{
				UnityEngine.Debug.LogWarning(string.Format("Localized bestiary texture \"{0}\", path \"{1}\" not found", fileName, path));
			}
		}
		return texture;
	}

	public TextAsset LoadMenuFontAsset()
	{
		TextAsset fontAsset = null;
		// The localized font folder is Fonts/Menu plus dirSuffix, for example Fonts/MenuDE.
		if (!string.IsNullOrEmpty(dirSuffix))
		{
			fontAsset = (Resources.Load(string.Format("Fonts/Menu{0}/font_menu", dirSuffix), typeof(TextAsset)) as TextAsset);
		}
		if (fontAsset == null)
		{
			fontAsset = (Resources.Load("Fonts/Menu/font_menu", typeof(TextAsset)) as TextAsset);
		}
		return fontAsset;
	}

	public Texture2D LoadMenuTexture()
	{
		Texture2D texture = null;
		if (!string.IsNullOrEmpty(dirSuffix))
		{
			texture = (Resources.Load(string.Format("Fonts/Menu{0}/font_menu_0", dirSuffix), typeof(Texture2D)) as Texture2D);
		}
		if (texture == null)
		{
			texture = (Resources.Load("Fonts/Menu/font_menu_0", typeof(Texture2D)) as Texture2D);
		}
		return texture;
	}
}


public class Localization
{

	/// <summary>
	/// A handler can set spriteTextUpdated to true to skip the global SpriteText refresh.
	/// </summary>
	public delegate void LanguaugeChangedEventHandler(LanguageChangedArgs args);


	public class LanguageChangedArgs
	{
		public Language current;
		public bool spriteTextUpdated;

		public LanguageChangedArgs(Language current)
		{
			this.current = current;
			this.spriteTextUpdated = false;
		}
	}



	public static class LanguageID
	{
		public const int English = 0;
		public const int German = 1;
		public const int Espaniol = 2;
		public const int French = 3;
		public const int Italian = 4;
		public const int Russian = 5;
		public const int Polish = 6;
		public const int Japanise = 7;
	}

	#region ---> SINGLETON <---
	private static Localization instance;


	/// <summary>
	/// The order must match the LanguageID values, because ChangeLanguage indexes this array by id.
	/// </summary>
	public Language[] languages = new Language[]
{
		new Language(LanguageID.English, "English", null, "en-GB","ddd, MMM d, HH:mm", false),
		new Language(LanguageID.German, "German", "_DE", "de-DE","ddd, MMM d, HH:mm", false),
		new Language(LanguageID.Espaniol, "Espaniol", "_ES", "es-ES","ddd, MMM d, HH:mm", false),
		new Language(LanguageID.French, "French", "_FR", "fr-FR","ddd, MMM d, HH:mm", false),
		new Language(LanguageID.Italian, "Italian", "_IT", "it-IT","ddd, MMM d, HH:mm", false),
		new Language(LanguageID.Russian, "Russian", "_RU", "ru-RU","ddd, MMM d, HH:mm", false),
		new Language(LanguageID.Polish, "Polski", "_PL", "pl-Pl","ddd, MMM d yyyy, HH:mm", false),
		new Language(LanguageID.Japanise, "Japanise", "_JP", "ja-JP","ddd, MMM d, HH:mm", false)
};


	public static Localization Instance
	{
		get
		{
			// Created lazily on first access. The constructor also loads English.
			if  (instance == null)
			{
				instance = new Localization();
			}
			return instance;
		}
	}

	#endregion



	public event LanguaugeChangedEventHandler LanguageChanged;

	protected void OnLanguageChanged(LanguageChangedArgs args)
	{
		if  (LanguageChanged != null)
		{
			LanguageChanged(args);
		}
	}


	/// <summary>
	/// Static, so it can be read without Instance, but it is only set once Instance has been
	/// created.
	/// </summary>
	public static Language current;


	public Localization()
	{
		current = languages[0];
		current.Load();

	}
	
	public void ChangeLanguage(int languageID)
	{
		if (current != null)
		{
			current.Unload();
		}
		
		// An id outside 0-7 throws here, after the old language has already been unloaded.
		current = languages[languageID];
		current.Load();
		
		//refresh localization
		LanguageChangedArgs args = new LanguageChangedArgs(current);
		OnLanguageChanged(args);
		if (!args.spriteTextUpdated)
		{
				UpdateTextStrings();
		}

	}
	
	public void UpdateTextStrings()
	{
		// FindObjectsOfTypeAll also returns inactive objects, so hidden text is refreshed too.
		SpriteText[] a =  Resources.FindObjectsOfTypeAll(typeof(SpriteText)) as SpriteText[];
		
		for (int i = 0; i < a.Length; i++)
		{
			a[i].UpdateLocalizedString();
		}
	}


}
