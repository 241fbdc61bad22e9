// Stand-in for CRI ADX2 (CriWare audio plugin): the CriAtom component keeps the loaded cue sheets; nothing is heard.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CriAtomCueSheet
{
	public string name = "";
	public string acbFile = "";
	public string awbFile = "";
	public CriAtomExAcb acb;
}

public class CriAtom : MonoBehaviour
{
	private static CriAtom s_instance;

	public string acfFile = "";
	public CriAtomCueSheet[] cueSheets = new CriAtomCueSheet[0];
	public string dspBusSetting = "";
	public bool dontDestroyOnLoad;

	private void Awake()
	{
		if (s_instance != null && s_instance != this) return;
		s_instance = this;
		if (!string.IsNullOrEmpty(acfFile)) CriAtomEx.RegisterAcf(null, CriWare.ResolvePath(acfFile));
		foreach (CriAtomCueSheet sheet in cueSheets)
			if (sheet != null && sheet.acb == null) sheet.acb = LoadAcb(sheet.name, sheet.acbFile, sheet.awbFile);
		if (!string.IsNullOrEmpty(dspBusSetting)) AttachDspBusSetting(dspBusSetting);
	}

	private void OnDestroy()
	{
		if (s_instance != this) return;
		foreach (CriAtomCueSheet sheet in cueSheets)
			if (sheet != null && sheet.acb != null) sheet.acb.Dispose();
		cueSheets = new CriAtomCueSheet[0];
		s_instance = null;
	}

	private static CriAtom Instance()
	{
		if (s_instance == null) Debug.LogError("[CRIWARE] CriAtom instance not found.");
		return s_instance;
	}

	private static CriAtomExAcb LoadAcb(string name, string acbFile, string awbFile)
	{
		CriAtomExAcb acb = CriAtomExAcb.LoadAcbFile(null, CriWare.ResolvePath(acbFile), CriWare.ResolvePath(awbFile));
		return CriAtomExAcb.ApplyDeclared(acb, name, acbFile);
	}

	/// <summary>
	/// The binder is ignored here. In ADX2 it names the binder the ACB and AWB files are read
	/// through.
	/// </summary>
	public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile, CriFsBinder binder = null)
	{
		CriAtom atom = Instance();
		if (atom == null) return null;
		var sheet = new CriAtomCueSheet { name = name, acbFile = acbFile, awbFile = awbFile };
		sheet.acb = LoadAcb(name, acbFile, awbFile);
		var list = new List<CriAtomCueSheet>(atom.cueSheets) { sheet };
		atom.cueSheets = list.ToArray();
		return sheet;
	}

	public static CriAtomCueSheet GetCueSheet(string name)
	{
		if (s_instance == null) return null;
		foreach (CriAtomCueSheet sheet in s_instance.cueSheets)
			if (sheet != null && sheet.name == name) return sheet;
		return null;
	}

	public static void RemoveCueSheet(string name)
	{
		if (s_instance == null) return;
		var kept = new List<CriAtomCueSheet>();
		foreach (CriAtomCueSheet sheet in s_instance.cueSheets)
		{
			if (sheet != null && sheet.name == name) { if (sheet.acb != null) sheet.acb.Dispose(); }
			else kept.Add(sheet);
		}
		s_instance.cueSheets = kept.ToArray();
	}

	public static CriAtomExAcb GetAcb(string cueSheetName)
	{
		CriAtomCueSheet sheet = GetCueSheet(cueSheetName);
		if (sheet == null) { Debug.LogError("[CRIWARE] Could not find cue sheet \"" + cueSheetName + "\"."); return null; }
		return sheet.acb;
	}

	public static void AttachDspBusSetting(string settingName)
	{
		CriAtom atom = Instance();
		if (atom != null) atom.dspBusSetting = settingName ?? "";
	}

	public static void DetachDspBusSetting()
	{
		CriAtom atom = Instance();
		if (atom != null) atom.dspBusSetting = "";
	}

	// Every cue sheet loaded now, the latest first (a null ACB in SetCue searches them in this order).
	internal static IEnumerable<CriAtomExAcb> LoadedAcbs()
	{
		if (s_instance == null) yield break;
		for (int i = s_instance.cueSheets.Length - 1; i >= 0; i--)
			if (s_instance.cueSheets[i] != null && s_instance.cueSheets[i].acb != null) yield return s_instance.cueSheets[i].acb;
	}
}
