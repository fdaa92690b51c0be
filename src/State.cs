/*
 * Holds the game's progress and settings as static fields and persists them as individually tagged
 * entries of one save.dat file. Load reads each tag if it exists and otherwise applies a per-field
 * default. Save rewrites every tag through one writer, and both depend on FileParam and on the tag
 * names matching exactly. Reset deletes the file, reloads defaults, resets door, item and
 * inventory state, optionally keeps the sound, music, purchase, rating and video-unlock values,
 * then saves. Serialize separately flattens the same fields into one pipe-separated string.
 */
#pragma warning disable 649
using System;
using UnityEngine;

[System.Serializable]
public class State
{	
	[System.NonSerialized]
	public static bool soundOn;

	[System.NonSerialized]
	public static bool musicOn;

	[System.NonSerialized]
	public static bool purchased;

	[System.NonSerialized]
	public static int askedToRate;

	[System.NonSerialized]
	public static string currentScene;

	[System.NonSerialized]
	public static bool wokeUp;

	[System.NonSerialized]
	public static bool video1Shown;

	[System.NonSerialized]
	public static bool video2Shown;

	[System.NonSerialized]
	public static bool video3Shown;

	[System.NonSerialized]
	public static bool video4Shown;

	[System.NonSerialized]
	public static bool video1Unlocked;

	[System.NonSerialized]
	public static bool video2Unlocked;

	[System.NonSerialized]
	public static bool video3Unlocked;

	[System.NonSerialized]
	public static bool video4Unlocked;

	[System.NonSerialized]
	public static bool chapter1Completed;

	[System.NonSerialized]
	public static bool chapter2Completed;

	[System.NonSerialized]
	public static bool boathouseIntroShown;

	[System.NonSerialized]
	public static bool shedIntroShown;

	[System.NonSerialized]
	public static bool bedroomIntroShown;

	[System.NonSerialized]
	public static bool hasMap;

	[System.NonSerialized]
	public static bool openedMapForFirstTime;

	[System.NonSerialized]
	public static bool shedPadLock1Unlocked;

	/// <summary>
	/// Nine entries, each stored under its own tag, shedPadLock1TurnPosList-0 to -8. The array
	/// length sets how many tags Load and Save touch, so resizing it changes the file layout.
	/// </summary>
	[System.NonSerialized]
	public static int[] shedPadLock1TurnPosList= new int[9];

	[System.NonSerialized]
	public static bool shedPadLock2Unlocked;

	/// <summary>
	/// Six entries, stored as tags shedPadLock2NumberList-0 to -5, each defaulting to 0 when
	/// absent.
	/// </summary>
	[System.NonSerialized]
	public static int[] shedPadLock2NumberList= new int[6];

	/// <summary>
	/// Six entries, stored as tags fishingHarbourBoxSlotPieceList-0 to -5, each defaulting to 0
	/// when absent.
	/// </summary>
	[System.NonSerialized]
	public static int[] fishingHarbourBoxSlotPieceList= new int[6];

	[System.NonSerialized]
	public static bool observationPostRopeThrown;

	[System.NonSerialized]
	public static bool cottageSpotted;

	[System.NonSerialized]
	public static bool gasCanFilling;

	[System.NonSerialized]
	public static bool gasCanFilled;

	[System.NonSerialized]
	public static bool beltUsed;

	/// <summary>
	/// When no tag is stored, Load sets this same (-1, -1) value, so a fresh game and a reset both
	/// start from it.
	/// </summary>
	[System.NonSerialized]
	public static Vector2 cottageSafeboxSelectedButtonPos=new Vector2(-1, -1);

	/// <summary>
	/// A 20 by 20 grid saved as 400 separate tags named by row and column, e.g.
	/// cottageSafeboxButtonStateList-3-17. Load defaults cell (2, 2) to SafeboxButton.STATE_DOWN
	/// and every other cell to STATE_UNSELECTED.
	/// </summary>
	[System.NonSerialized]
	public static int[,] cottageSafeboxButtonStateList= new int[20, 20];

	[System.NonSerialized]
	public static bool caveDoorWithGasoline;

	[System.NonSerialized]
	public static bool caveDoorDestroyed;

	[System.NonSerialized]
	public static bool caveAlarmOpen;

	/// <summary>
	/// Six entries, stored as tags caveAlarmNumberLockButtonStateList-0 to -5, each defaulting to 0
	/// when absent.
	/// </summary>
	[System.NonSerialized]
	public static int[] caveAlarmNumberLockButtonStateList= new int[6];

	[System.NonSerialized]
	private static bool running;

	[System.NonSerialized]
	private static string prevSerializedData;

	/// <summary>
	/// Wipes progress by deleting the entire save file and reloading it, so every field takes its
	/// Load default. With everything false, the sound, music, purchase, rating and four
	/// video-unlock values read before the wipe are written back. With everything true, they keep
	/// their defaults (sound and music on, not purchased, askedToRate 0, videos locked) and the
	/// store is reset too.
	/// </summary>
	public static void Reset(bool everything)
	{
		var resetAll = true;
		
		// Captured before the delete, because Load below overwrites these statics with defaults.
		var _soundOn = soundOn;
		var _musicOn = musicOn;
		var _purchased = purchased;
		var _askedToRate = askedToRate;
		var _video1Unlocked = video1Unlocked;
		var _video2Unlocked = video2Unlocked;
		var _video3Unlocked = video3Unlocked;
		var _video4Unlocked = video4Unlocked;

		// An empty name makes FileParam return the bare file path, so the whole file is deleted
		// rather than a single tag.
		ES2.Delete(FileParam(string.Empty));
		
		// After the delete Load finds no tags, so it assigns each field its default.
		Load();

		Door.ResetState();
		GameItem.ResetState();
		InventoryManager.ResetState();
		
		// resetAll is always true, so this branch runs exactly when everything is true.
		if (everything == resetAll)
		{
			BlackIslandStore.reset();
		}
		else
		{
			soundOn = _soundOn;
			musicOn = _musicOn;
			purchased = _purchased;
			askedToRate = _askedToRate;
			video1Unlocked = _video1Unlocked;
			video2Unlocked = _video2Unlocked;
			video3Unlocked = _video3Unlocked;
			video4Unlocked = _video4Unlocked;
		}

		// Writes the defaults and any preserved settings back, so a later Load sees the kept
		// sound, music, purchase and unlock values instead of their defaults.
		Save();
	}

	/// <summary>
	/// Shorthand for a progress-only reset that keeps settings, purchase state and video unlocks.
	/// </summary>
	public static void Reset()
	{
		Reset(false);
	}

	/// <summary>
	/// Reads every field from its tag in save.dat and checks Exists first, so a missing tag yields
	/// a default instead of a failed read. The defaults are: an empty scene, soundOn and musicOn
	/// true, all other flags false, counts and array entries 0, and the safebox position (-1, -1).
	/// </summary>
	public static void Load()
	{
		var i = 0;
		var j = 0;

		currentScene = ES2.Exists(FileParam("currentScene")) ? ES2.Load<string>(FileParam("currentScene")) : string.Empty;

		// The !Exists || Load form makes sound and music default to on. The Exists && Load form
		// used for the other flags defaults to off.
		soundOn = !ES2.Exists(FileParam("soundOn")) || ES2.Load<bool>(FileParam("soundOn"));
		musicOn = !ES2.Exists(FileParam("musicOn")) || ES2.Load<bool>(FileParam("musicOn"));
		purchased = ES2.Exists(FileParam("purchased")) && ES2.Load<bool>(FileParam("purchased"));
		askedToRate = ES2.Exists(FileParam("askedToRate")) ? ES2.Load<int>(FileParam("askedToRate")) : 0;
		wokeUp = ES2.Exists(FileParam("wokeUp")) && ES2.Load<bool>(FileParam("wokeUp"));
		video1Shown = ES2.Exists(FileParam("video1Shown")) && ES2.Load<bool>(FileParam("video1Shown"));
		video2Shown = ES2.Exists(FileParam("video2Shown")) && ES2.Load<bool>(FileParam("video2Shown"));
		video3Shown = ES2.Exists(FileParam("video3Shown")) && ES2.Load<bool>(FileParam("video3Shown"));
		video4Shown = ES2.Exists(FileParam("video4Shown")) && ES2.Load<bool>(FileParam("video4Shown"));
		video1Unlocked = ES2.Exists(FileParam("video1Unlocked")) && ES2.Load<bool>(FileParam("video1Unlocked"));
		video2Unlocked = ES2.Exists(FileParam("video2Unlocked")) && ES2.Load<bool>(FileParam("video2Unlocked"));
		video3Unlocked = ES2.Exists(FileParam("video3Unlocked")) && ES2.Load<bool>(FileParam("video3Unlocked"));
		video4Unlocked = ES2.Exists(FileParam("video4Unlocked")) && ES2.Load<bool>(FileParam("video4Unlocked"));
		chapter1Completed = ES2.Exists(FileParam("chapter1Completed")) && ES2.Load<bool>(FileParam("chapter1Completed"));
		chapter2Completed = ES2.Exists(FileParam("chapter2Completed")) && ES2.Load<bool>(FileParam("chapter2Completed"));
		boathouseIntroShown = ES2.Exists(FileParam("boathouseIntroShown")) && ES2.Load<bool>(FileParam("boathouseIntroShown"));
		shedIntroShown = ES2.Exists(FileParam("shedIntroShown")) && ES2.Load<bool>(FileParam("shedIntroShown"));
		bedroomIntroShown = ES2.Exists(FileParam("bedroomIntroShown")) && ES2.Load<bool>(FileParam("bedroomIntroShown"));
		hasMap = ES2.Exists(FileParam("hasMap")) && ES2.Load<bool>(FileParam("hasMap"));
		openedMapForFirstTime = ES2.Exists(FileParam("openedMapForFirstTime")) && ES2.Load<bool>(FileParam("openedMapForFirstTime"));
		shedPadLock1Unlocked = ES2.Exists(FileParam("shedPadLock1Unlocked")) && ES2.Load<bool>(FileParam("shedPadLock1Unlocked"));
		shedPadLock2Unlocked = ES2.Exists(FileParam("shedPadLock2Unlocked")) && ES2.Load<bool>(FileParam("shedPadLock2Unlocked"));
		observationPostRopeThrown = ES2.Exists(FileParam("observationPostRopeThrown")) && ES2.Load<bool>(FileParam("observationPostRopeThrown"));
		cottageSpotted = ES2.Exists(FileParam("cottageSpotted")) && ES2.Load<bool>(FileParam("cottageSpotted"));
		gasCanFilling = ES2.Exists(FileParam("gasCanFilling")) && ES2.Load<bool>(FileParam("gasCanFilling"));
		gasCanFilled = ES2.Exists(FileParam("gasCanFilled")) && ES2.Load<bool>(FileParam("gasCanFilled"));
		beltUsed = ES2.Exists(FileParam("beltUsed")) && ES2.Load<bool>(FileParam("beltUsed"));
		caveDoorWithGasoline = ES2.Exists(FileParam("caveDoorWithGasoline")) && ES2.Load<bool>(FileParam("caveDoorWithGasoline"));
		caveDoorDestroyed = ES2.Exists(FileParam("caveDoorDestroyed")) && ES2.Load<bool>(FileParam("caveDoorDestroyed"));
		caveAlarmOpen = ES2.Exists(FileParam("caveAlarmOpen")) && ES2.Load<bool>(FileParam("caveAlarmOpen"));
		cottageSafeboxSelectedButtonPos = ES2.Exists(FileParam("cottageSafeboxSelectedButtonPos")) ? ES2.Load<Vector2>(FileParam("cottageSafeboxSelectedButtonPos")) : new Vector2(-1, -1);

		// Loop bounds come from the array lengths, so the tags read here match the ones Save
		// writes from the same arrays.
		for (i = 0; i < shedPadLock1TurnPosList.Length; i++)
		{
			shedPadLock1TurnPosList[i] = ES2.Exists(FileParam("shedPadLock1TurnPosList-" + i)) ? ES2.Load<int>(FileParam("shedPadLock1TurnPosList-" + i)) : 0;
		}

		for (i = 0; i < shedPadLock2NumberList.Length; i++)
		{
			shedPadLock2NumberList[i] = ES2.Exists(FileParam("shedPadLock2NumberList-" + i)) ? ES2.Load<int>(FileParam("shedPadLock2NumberList-" + i)) : 0;
		}

		for (i = 0; i < fishingHarbourBoxSlotPieceList.Length; i++)
		{
			fishingHarbourBoxSlotPieceList[i] = ES2.Exists(FileParam("fishingHarbourBoxSlotPieceList-" + i)) ? ES2.Load<int>(FileParam("fishingHarbourBoxSlotPieceList-" + i)) : 0;
		}

		// Walks the 20 by 20 grid row by row; e.g. i = 3, j = 17 reads the tag
		// cottageSafeboxButtonStateList-3-17.
		for (i = 0; i < cottageSafeboxButtonStateList.GetLength(0); i++)
		{
			for (j = 0; j < cottageSafeboxButtonStateList.GetLength(1); j++)
			{
				if (ES2.Exists(FileParam("cottageSafeboxButtonStateList-" + i + "-" + j)))
				{
					cottageSafeboxButtonStateList[i, j] = ES2.Load<int>(FileParam("cottageSafeboxButtonStateList-" + i + "-" + j));
				}
				else
				{
					// With no stored value, only cell (2, 2) starts in SafeboxButton.STATE_DOWN.
					cottageSafeboxButtonStateList[i, j] = (i == 2 && j == 2) ? SafeboxButton.STATE_DOWN : SafeboxButton.STATE_UNSELECTED;
				}
			}
		}

		for (i = 0; i < caveAlarmNumberLockButtonStateList.Length; i++)
		{
			caveAlarmNumberLockButtonStateList[i] = ES2.Exists(FileParam("caveAlarmNumberLockButtonStateList-" + i)) ? ES2.Load<int>(FileParam("caveAlarmNumberLockButtonStateList-" + i)) : 0;
		}

		Debug.Log("Loaded state.");
	}

	/// <summary>
	/// Writes every field through one writer under the same tag name Load checks. A field whose
	/// name differs between the two methods reloads as its default.
	/// </summary>
	public static void Save()
	{
		var i = 0;
		
		// This file name must stay the same as the one FileParam builds, since Load and Reset
		// reach the file through FileParam.
		var saveBuilder = ES2Writer.Create("save.dat");
		saveBuilder.Write(currentScene, "currentScene");
		saveBuilder.Write(soundOn, "soundOn");
		saveBuilder.Write(musicOn, "musicOn");
		saveBuilder.Write(purchased, "purchased");
		saveBuilder.Write(askedToRate, "askedToRate");
		saveBuilder.Write(wokeUp, "wokeUp");
		saveBuilder.Write(video1Shown, "video1Shown");
		saveBuilder.Write(video2Shown, "video2Shown");
		saveBuilder.Write(video3Shown, "video3Shown");
		saveBuilder.Write(video4Shown, "video4Shown");
		saveBuilder.Write(video1Unlocked, "video1Unlocked");
		saveBuilder.Write(video2Unlocked, "video2Unlocked");
		saveBuilder.Write(video3Unlocked, "video3Unlocked");
		saveBuilder.Write(video4Unlocked, "video4Unlocked");
		saveBuilder.Write(chapter1Completed, "chapter1Completed");
		saveBuilder.Write(chapter2Completed, "chapter2Completed");
		saveBuilder.Write(boathouseIntroShown, "boathouseIntroShown");
		saveBuilder.Write(shedIntroShown, "shedIntroShown");
		saveBuilder.Write(bedroomIntroShown, "bedroomIntroShown");
		saveBuilder.Write(hasMap, "hasMap");
		saveBuilder.Write(openedMapForFirstTime, "openedMapForFirstTime");
		saveBuilder.Write(shedPadLock1Unlocked, "shedPadLock1Unlocked");
		saveBuilder.Write(shedPadLock2Unlocked, "shedPadLock2Unlocked");
		saveBuilder.Write(observationPostRopeThrown, "observationPostRopeThrown");
		saveBuilder.Write(cottageSpotted, "cottageSpotted");
		saveBuilder.Write(gasCanFilling, "gasCanFilling");
		saveBuilder.Write(gasCanFilled, "gasCanFilled");
		saveBuilder.Write(beltUsed, "beltUsed");
		saveBuilder.Write(caveDoorWithGasoline, "caveDoorWithGasoline");
		saveBuilder.Write(caveDoorDestroyed, "caveDoorDestroyed");
		saveBuilder.Write(caveAlarmOpen, "caveAlarmOpen");
		saveBuilder.Write(cottageSafeboxSelectedButtonPos, "cottageSafeboxSelectedButtonPos");
		
		for (i = 0; i < shedPadLock1TurnPosList.Length; i++)
		{
			saveBuilder.Write(shedPadLock1TurnPosList[i], "shedPadLock1TurnPosList-" + i);
		}

		for (i = 0; i < shedPadLock2NumberList.Length; i++)
		{
			saveBuilder.Write(shedPadLock2NumberList[i], "shedPadLock2NumberList-" + i);
		}

		for (i = 0; i < fishingHarbourBoxSlotPieceList.Length; i++)
		{
			saveBuilder.Write(fishingHarbourBoxSlotPieceList[i], "fishingHarbourBoxSlotPieceList-" + i);
		}

		for (i = 0; i < cottageSafeboxButtonStateList.GetLength(0); i++)
		{
			for (var j = 0; j < cottageSafeboxButtonStateList.GetLength(1); j++)
			{
				saveBuilder.Write(cottageSafeboxButtonStateList[i, j], "cottageSafeboxButtonStateList-" + i + "-" + j);
			}
		}
		
		for (i = 0; i < caveAlarmNumberLockButtonStateList.Length; i++)
		{
			saveBuilder.Write(caveAlarmNumberLockButtonStateList[i], "caveAlarmNumberLockButtonStateList-" + i);
		}
		
		// Save writes out everything queued on the writer; Dispose then releases it.
		saveBuilder.Save();
		saveBuilder.Dispose();

		Debug.Log("Saved state.");
	}

	/// <summary>
	/// Builds an ES2 path. An empty name gives the whole file, save.dat, which Reset deletes. Any
	/// other name selects one tag, e.g. hasMap gives save.dat?tag=hasMap.
	/// </summary>
	private static string FileParam(string varName)
	{
		string path = "save.dat";

		if (varName != string.Empty)
		{
			path = path + "?tag=" + varName;
		}

		return path;
	}

	/// <summary>
	/// Joins all fields into one string with | between them and no trailing separator. The order
	/// differs from Save's: currentScene comes fifth rather than first, the padlock and box arrays
	/// follow shedPadLock2Unlocked, and the safebox fields follow beltUsed.
	/// </summary>
	public static string Serialize()
	{
		var result = string.Empty;
		result = result + Serialize(soundOn) + "|";
		result = result + Serialize(musicOn) + "|";
		result = result + Serialize(purchased) + "|";
		result = result + Serialize(askedToRate) + "|";
		result = result + Serialize(currentScene) + "|";
		result = result + Serialize(wokeUp) + "|";
		result = result + Serialize(video1Shown) + "|";
		result = result + Serialize(video2Shown) + "|";
		result = result + Serialize(video3Shown) + "|";
		result = result + Serialize(video4Shown) + "|";
		result = result + Serialize(video1Unlocked) + "|";
		result = result + Serialize(video2Unlocked) + "|";
		result = result + Serialize(video3Unlocked) + "|";
		result = result + Serialize(video4Unlocked) + "|";
		result = result + Serialize(chapter1Completed) + "|";
		result = result + Serialize(chapter2Completed) + "|";
		result = result + Serialize(boathouseIntroShown) + "|";
		result = result + Serialize(shedIntroShown) + "|";
		result = result + Serialize(bedroomIntroShown) + "|";
		result = result + Serialize(hasMap) + "|";
		result = result + Serialize(openedMapForFirstTime) + "|";
		result = result + Serialize(shedPadLock1Unlocked) + "|";
		result = result + Serialize(shedPadLock2Unlocked) + "|";
		// Each array fills a single field with comma-separated entries, so at defaults
		// shedPadLock2NumberList contributes 0,0,0,0,0,0.
		result = result + Serialize(shedPadLock1TurnPosList) + "|";
		result = result + Serialize(shedPadLock2NumberList) + "|";
		result = result + Serialize(fishingHarbourBoxSlotPieceList) + "|";
		result = result + Serialize(observationPostRopeThrown) + "|";
		result = result + Serialize(cottageSpotted) + "|";
		result = result + Serialize(gasCanFilling) + "|";
		result = result + Serialize(gasCanFilled) + "|";
		result = result + Serialize(beltUsed) + "|";
		// A Vector2 contributes two comma-separated numbers inside one field, e.g. -1,-1 for the
		// default.
		result = result + Serialize(cottageSafeboxSelectedButtonPos) + "|";
		// The grid is flattened row by row into 400 comma-separated values within this single
		// field.
		result = result + Serialize(cottageSafeboxButtonStateList) + "|";
		result = result + Serialize(caveDoorWithGasoline) + "|";
		result = result + Serialize(caveDoorDestroyed) + "|";
		result = result + Serialize(caveAlarmOpen) + "|";
		result = result + Serialize(caveAlarmNumberLockButtonStateList);
		return result;
	}

	private static string Serialize(string data)
	{
		return data;
	}

	/// <summary>
	/// Flags become 1 or 0 rather than True or False.
	/// </summary>
	private static string Serialize(bool data)
	{
		return data ? "1" : "0";
	}

	private static string Serialize(Vector2 data)
	{
		return "" + data.x + "," + data.y;
	}

	private static string Serialize(int data)
	{
		return data.ToString();
	}

	/// <summary>
	/// Puts a comma before every entry except the first; an empty array yields an empty string.
	/// </summary>
	private static string Serialize(int[] data)
	{
		var result = string.Empty;

		for (var i = 0; i < data.Length; i++)
		{
			result = result + ((i > 0 ? "," : string.Empty) + data[i]);
		}

		return result;
	}

	/// <summary>
	/// Flattens row by row, skipping the comma only for cell (0, 0), so a 2 by 2 grid with rows 1,2
	/// and 3,4 gives 1,2,3,4.
	/// </summary>
	private static string Serialize(int[,] data)
	{
		var result = string.Empty;

		for (var i = 0; i < data.GetLength(0); i++)
		{
			for (var j = 0; j < data.GetLength(1); j++)
			{
				result = result + ((i == 0 && j == 0 ? string.Empty : ",") + data[i, j]);
			}
		}

		return result;
	}
}
