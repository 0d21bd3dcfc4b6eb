using UnityEngine;
using System.IO;
using System.Xml;

/// <summary>
/// Save game, kept as XML in one file under Application.persistentDataPath: one element per
/// SAVE_ELEMENT, holding one attribute per SAVE_ATTRIBUT. Every Load reads the file and every
/// Write saves it, so several data managers in a scene always share the same values.
/// The game-wide values (version, total highscore, tutorial and level-up flags) sit on avatar.
/// </summary>
public class scr_DataManager : MonoBehaviour
{
	/// <summary>
	/// Save version of this build. A save file holding another version is rebuilt by the title
	/// screen.
	/// </summary>
	public string	VersionDataSave	= "1";

	/// <summary>
	/// Full path of the save file. Reads "&amp;&amp;&amp;" until Awake has set it.
	/// </summary>
	public string	PathComplete	= "&&&";

	private const string	FILE_NAME	= "save.xml";

	void Awake()
	{
		PathComplete = Path.Combine(Application.persistentDataPath, FILE_NAME);
	}

	public bool SaveFileExist()
	{
		return File.Exists(PathComplete);
	}

	/// <summary>
	/// Writes a new save: scores at 0, only Pac Scan Rookie unlocked, nothing played, every
	/// tutorial still to show. An existing save is overwritten.
	/// </summary>
	public void CreateSaveGame()
	{
		XmlDocument doc = new XmlDocument();
		XmlElement root = doc.CreateElement("save");
		doc.AppendChild(root);

		foreach (scr_Enums.SAVE_ELEMENT element in System.Enum.GetValues(typeof(scr_Enums.SAVE_ELEMENT)))
		{
			XmlElement node = doc.CreateElement(element.ToString());
			node.SetAttribute(scr_Enums.SAVE_ATTRIBUT.stat.ToString(), scr_Enums.SAVE_STAT_AVATAR.rookie.ToString());
			node.SetAttribute(scr_Enums.SAVE_ATTRIBUT.highScore.ToString(), "0");
			node.SetAttribute(scr_Enums.SAVE_ATTRIBUT.unlock.ToString(), element == scr_Enums.SAVE_ELEMENT.pacScanRookie ? "true" : "false");
			node.SetAttribute(scr_Enums.SAVE_ATTRIBUT.alreadyPlayed.ToString(), "false");
			node.SetAttribute(scr_Enums.SAVE_ATTRIBUT.viewCredit.ToString(), "false");
			node.SetAttribute(scr_Enums.SAVE_ATTRIBUT.versionDataSave.ToString(), VersionDataSave);
			node.SetAttribute(scr_Enums.SAVE_ATTRIBUT.FirstPlaySC.ToString(), "true");
			node.SetAttribute(scr_Enums.SAVE_ATTRIBUT.FirstProvideGeekSC.ToString(), "true");
			node.SetAttribute(scr_Enums.SAVE_ATTRIBUT.FirstNoResolveSC.ToString(), "true");
			node.SetAttribute(scr_Enums.SAVE_ATTRIBUT.alredyLevelUpIBMW.ToString(), "false");
			node.SetAttribute(scr_Enums.SAVE_ATTRIBUT.alredyLevelUpSIBMW.ToString(), "false");
			root.AppendChild(node);
		}

		doc.Save(PathComplete);
	}

	/// <summary>
	/// Version stored in the save file, or an empty string when there is no save file.
	/// </summary>
	public string GetDataSaveVersion()
	{
		if (!SaveFileExist())
			return string.Empty;

		string version;
		LoadData(scr_Enums.SAVE_ELEMENT.avatar, scr_Enums.SAVE_ATTRIBUT.versionDataSave, out version);
		return version;
	}

	public void LoadData(scr_Enums.SAVE_ELEMENT element, scr_Enums.SAVE_ATTRIBUT attribut, out string value)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(PathComplete);
		value = doc.DocumentElement[element.ToString()].GetAttribute(attribut.ToString());
	}

	public void WriteData(scr_Enums.SAVE_ELEMENT element, scr_Enums.SAVE_ATTRIBUT attribut, string value)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(PathComplete);
		doc.DocumentElement[element.ToString()].SetAttribute(attribut.ToString(), value);
		doc.Save(PathComplete);
	}

	/// <summary>
	/// Keeps the level's best score, then stores on avatar the sum of every level's best as the
	/// player's total highscore.
	/// </summary>
	public void SaveScore(scr_Enums.SAVE_ELEMENT element, int score)
	{
		string best;
		LoadData(element, scr_Enums.SAVE_ATTRIBUT.highScore, out best);

		if (score > System.Convert.ToInt32(best))
			WriteData(element, scr_Enums.SAVE_ATTRIBUT.highScore, System.Convert.ToString(score));

		int total = 0;
		foreach (scr_Enums.SAVE_ELEMENT level in System.Enum.GetValues(typeof(scr_Enums.SAVE_ELEMENT)))
		{
			if (level == scr_Enums.SAVE_ELEMENT.avatar)
				continue;

			LoadData(level, scr_Enums.SAVE_ATTRIBUT.highScore, out best);
			total += System.Convert.ToInt32(best);
		}

		WriteData(scr_Enums.SAVE_ELEMENT.avatar, scr_Enums.SAVE_ATTRIBUT.highScore, System.Convert.ToString(total));
	}

	public bool GetLevelUnlocked(scr_Enums.SAVE_ELEMENT element)
	{
		return IsTrue(element, scr_Enums.SAVE_ATTRIBUT.unlock);
	}

	// Level already played once (the story skip button shows from then on).
	public bool GetAlreadyPlayed(scr_Enums.SAVE_ELEMENT element)
	{
		return IsTrue(element, scr_Enums.SAVE_ATTRIBUT.alreadyPlayed);
	}

	public void SetAlreadyPlayed(scr_Enums.SAVE_ELEMENT element)
	{
		WriteData(element, scr_Enums.SAVE_ATTRIBUT.alreadyPlayed, "true");
	}

	// Level-up screens already seen once (their back button shows from then on).
	public bool GetAlreadyLevelUpCYVEFEN()
	{
		return IsTrue(scr_Enums.SAVE_ELEMENT.avatar, scr_Enums.SAVE_ATTRIBUT.alredyLevelUpIBMW);
	}

	public void SetAlreadyLevelUpCYVEFEN()
	{
		WriteData(scr_Enums.SAVE_ELEMENT.avatar, scr_Enums.SAVE_ATTRIBUT.alredyLevelUpIBMW, "true");
	}

	public bool GetAlreadyLevelUpSIBWM()
	{
		return IsTrue(scr_Enums.SAVE_ELEMENT.avatar, scr_Enums.SAVE_ATTRIBUT.alredyLevelUpSIBMW);
	}

	public void SetAlreadyLevelUpSIBWM()
	{
		WriteData(scr_Enums.SAVE_ELEMENT.avatar, scr_Enums.SAVE_ATTRIBUT.alredyLevelUpSIBMW, "true");
	}

	// Smart Cell tutorials: true while the popup is still to show, set to false once seen.
	public bool GetFirstPlaySC()
	{
		return IsTrue(scr_Enums.SAVE_ELEMENT.avatar, scr_Enums.SAVE_ATTRIBUT.FirstPlaySC);
	}

	public void SetFirstPlaySC()
	{
		WriteData(scr_Enums.SAVE_ELEMENT.avatar, scr_Enums.SAVE_ATTRIBUT.FirstPlaySC, "false");
	}

	public bool GetFirstProvideGeek()
	{
		return IsTrue(scr_Enums.SAVE_ELEMENT.avatar, scr_Enums.SAVE_ATTRIBUT.FirstProvideGeekSC);
	}

	public void SetFirstProvideGeek()
	{
		WriteData(scr_Enums.SAVE_ELEMENT.avatar, scr_Enums.SAVE_ATTRIBUT.FirstProvideGeekSC, "false");
	}

	public void SetFirstNoResolveSC()
	{
		WriteData(scr_Enums.SAVE_ELEMENT.avatar, scr_Enums.SAVE_ATTRIBUT.FirstNoResolveSC, "false");
	}

	private bool IsTrue(scr_Enums.SAVE_ELEMENT element, scr_Enums.SAVE_ATTRIBUT attribut)
	{
		string value;
		LoadData(element, attribut, out value);
		return value == "true";
	}
}
