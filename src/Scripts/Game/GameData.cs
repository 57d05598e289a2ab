/*
 * Lazily created singleton that holds session state and persists settings through PlayerPrefs. It
 * builds save paths for photos, new faces, surprise images and videos, stores surprise head
 * transforms as strings, and tracks surprise unlock progress and flashlight state. Photos and new
 * faces use ring buffers: each call to their save-path methods advances a stored slot index modulo
 * the slot count, so old files get overwritten, and the list methods walk the ring newest first.
 * Save folders resolve to the project folder in the editor and to persistentDataPath elsewhere.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public class GameData
{
	private static GameData inst;
	private GameData()
	{
	}

	/// <summary>
	/// Created on first access; the private constructor keeps this the only instance.
	/// </summary>
	public static GameData instance
	{
		get 
		{
			if (inst == null)
			{
				inst = new GameData();
			}
			return inst;
		}
	}

	//PlayerPres数据键值
	private static string kPhotoSavedIndexKey = "PhotoSavedIndexKey";						//最后保存的记录
	private static string kNewFaceSavedIndexKey = "NewFaceSavedIndexKey";					//最后保存的记录
	private static string kPhotoSaveNamePre = "Photo";
	private static string kNewFaceSaveNamePre = "NewFace";
	private static string kNewEyeSaveNamePre = "NewEye";
	private static string kNewEarSaveNamePre = "NewEar";
	private static string kNewNoseSaveNamePre = "NewNose";
	private static string kNewFaceIconSaveNamePre = "NewFaceIcon";
	private static string kSuprisePhotoSaveNamePre = "SuprisePhoto";
	private static string kSupriseHeadSaveNamePre = "SupriseHead";

	private static string kPhotoSaveNameExt = ".png";
	/// <summary>
	/// Ring sizes for photos and new faces; stored slot indexes run from -1 (nothing saved yet) up
	/// to size minus one.
	/// </summary>
	private static int kMaxPhoto = 10;
	private static int kMaxNewFace = 5;

	public float videoSeconds = 5.5f;

	public Vector2 designSize =  new Vector2(768,1136);

	//图片数据
	public static int supriseEditIndex = 0;
	public static byte[] shareImgBytes;
	public Texture2D capturedTexture;
	public bool isCapturedVideo=false;
	public int currentNewFaceFilterIndex = 0;
	public int currentSurpriseFaceIndex = 0;
	public string selectedCustomHeadPath;
	public Sprite selectedCustomHead;
	private string videoName = "tmp";
	public bool recording = false;

	public bool showingVideoAds = false;

	public GameObject smallFood;

	public bool isShowAd = false;


	private string surpriseUnlockKey = "SurpriseUnlockKey";
	public int maxSurpriseIndex = 7;
	private string surpriseIndexKey = "SurpriseIndexKey";

	//path
	private int getPhotoSavedIndex()
	{
		// A default of -1 means nothing has been saved, so the next save lands in slot 0.
		int photoIndex = PlayerPrefs.GetInt(kPhotoSavedIndexKey, -1);
		Debug.Log ("getPhotoSavedIndex.photoIndex: " + photoIndex);
		return photoIndex;
	}

	private int getNewFaceSavedIndex()
	{
		int newFaceIndex = PlayerPrefs.GetInt(kNewFaceSavedIndexKey, -1);
		Debug.Log ("getNewFaceSavedIndex.newFaceIndex: " + newFaceIndex);
		return newFaceIndex;
	}

	public string getPhotoSaveDir()
	{
		string saveDir = null;
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			// Drops the last six characters of dataPath, the Assets folder name, so editor files
			// go into the project folder instead of inside Assets.
			saveDir = Application.dataPath.Substring(0, Application.dataPath.Length - 6) + "/";
		}
		else
		{
			saveDir = Application.persistentDataPath + "/";
		}
		return saveDir;
	}

	public string getVideoSaveDir()
	{
		string saveDir = null;
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			saveDir = Application.dataPath.Substring(0, Application.dataPath.Length - 6) + "/Video/";
		}
		else
		{
			saveDir = Application.persistentDataPath + "/Video/";
		}
		return saveDir;
	}

	public string getVideoDecorationSaveDir()
	{
		string saveDir = null;
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			saveDir = Application.dataPath.Substring(0, Application.dataPath.Length - 6) + "/VideoDeco/";
		}
		else
		{
			saveDir = Application.persistentDataPath + "/VideoDeco/";
		}
		return saveDir;
	}
	
	public string generateVideoName()
	{
		// Builds the name from the local time text with colons, slashes and spaces turned into
		// underscores so it can serve as a file name; the exact text follows the current culture's
		// date format. Until this runs, getVideoName returns "tmp".
		videoName = DateTime.Now.ToString();
		Debug.Log ("videoName: "+ videoName);
		videoName = videoName.Replace(":", "_");
		videoName = videoName.Replace("/", "_");
		videoName = videoName.Replace(" ", "_");

		Debug.Log ("videoName2: "+ videoName);
		return videoName;
	}

	public string getVideoName()
	{
		return videoName;
	}

	public string getOriVideoSavePath()
	{
		// Always uses .avi, whereas getVideoSavePath switches to .mp4 on iOS and Android.
		string savePath = instance.getVideoSaveDir () + getVideoName() + ".avi";
		return savePath;
	}

	public string getVideoSavePath()
	{
		string savePath = string.Empty;
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			savePath = instance.getVideoSaveDir() + getVideoName() + ".mp4";
		}
		else
		{
			savePath = instance.getVideoSaveDir () + getVideoName() + ".avi";
		}
		return savePath;
	}

	/// <summary>
	/// Not a pure getter: each call advances the new-face slot and records filterIndex for it, so
	/// two calls use two slots. Example: a stored index of 4 with 5 slots gives (4 + 1) % 5 = 0,
	/// reusing slot 0's file names.
	/// </summary>
	public NewFacePath getNewFaceSavePath(int filterIndex)
	{
		int newFaceIndex = getNewFaceSavedIndex();
		int toSaveIndex = (newFaceIndex + 1) % kMaxNewFace;

		//文件名称
		string newEarSaveFileName = kNewEarSaveNamePre + toSaveIndex + kPhotoSaveNameExt;
		string newEyeSaveFileName = kNewEyeSaveNamePre + toSaveIndex + kPhotoSaveNameExt;
		string newFaceSaveFileName = kNewFaceSaveNamePre + toSaveIndex + kPhotoSaveNameExt;
		string newNoseSaveFileName = kNewNoseSaveNamePre + toSaveIndex + kPhotoSaveNameExt;
		string newFaceIconSaveFileName = kNewFaceIconSaveNamePre + toSaveIndex + kPhotoSaveNameExt;

		NewFacePath newFacePath = new NewFacePath();
		newFacePath.ear = getPhotoSaveDir() + newEarSaveFileName;
		newFacePath.eye = getPhotoSaveDir() + newEyeSaveFileName;
		newFacePath.face = getPhotoSaveDir() + newFaceSaveFileName;
		newFacePath.nose = getPhotoSaveDir() + newNoseSaveFileName;
		newFacePath.faceIcon = getPhotoSaveDir() + newFaceIconSaveFileName;
		newFacePath.typeIndex = filterIndex;

		// The key is "NewFace" plus the slot number; listAllNewFace reads it back as typeIndex.
		PlayerPrefs.SetInt (kNewFaceSaveNamePre + toSaveIndex, filterIndex);

		Debug.Log ("getNewFaceSavePath.newFacePath: " + newFacePath);


		//保存索引
		PlayerPrefs.SetInt(kNewFaceSavedIndexKey, toSaveIndex);

		return newFacePath;
	}

	public string getPhotoSavePath()
	{
		int photoIndex = getPhotoSavedIndex();
		// Wraps around after the last slot: a stored index of 9 gives (9 + 1) % 10 = 0.
		int toSaveIndex = (photoIndex + 1) % kMaxPhoto;
		string photoName = kPhotoSaveNamePre + toSaveIndex + kPhotoSaveNameExt;
		Debug.Log ("getNextPhotoSaveName.photoName: " + photoName);

		//保存索引
		PlayerPrefs.SetInt(kPhotoSavedIndexKey, toSaveIndex);
			
		return getPhotoSaveDir () + photoName;
	}

	public string getPhotoSaveToSharePath()
	{
		return getPhotoSaveDir () + "toShare.png";
	}

	public string getSuprisePhotoSavePath(int supriseIndex)
	{

		string photoName = kSuprisePhotoSaveNamePre + supriseIndex + kPhotoSaveNameExt;
		Debug.Log ("getSuprisePhotoSavePath.photoName: " + photoName);

		return getPhotoSaveDir () + photoName;
	}

	public string getSupriseHeadSavePath(int supriseIndex)
	{
		
		string headName = kSupriseHeadSaveNamePre + supriseIndex + kPhotoSaveNameExt;
		Debug.Log ("getSupriseHeadSavePath.photoName: " + headName);
		
		return getPhotoSaveDir () + headName;
	}



	//suprise
	private static string supriseHeadPosKey = "SupriseHeadPos";
	private static string supriseHeadScaleKey = "SupriseHeadScale";
	private static string supriseHeadRotateKey = "SupriseHeadRotate";
	private static string supriseHeadPathKey = "SupriseHeadPath";
	private static string supriseEffectPathKey = "SupriseEffectPath";
	private static string supriseOriEffectPathKey = "SupriseOriEffectPath";

	public void setSupriseEffectInfo(SupriseEffectInfo info, int index)
	{
		Debug.Log ("setSupriseEffectInfo.pos: "+info.pos.ToString());
		// Vectors are stored as text with three decimals, such as "(1.000, 2.500, 0.000)", which
		// Vector3FromString parses back.
		PlayerPrefs.SetString (supriseHeadPosKey + index, info.pos.ToString ("F3"));
		PlayerPrefs.SetString (supriseHeadScaleKey + index, info.scale.ToString ("F3"));
		PlayerPrefs.SetString (supriseHeadRotateKey + index, info.rotate.ToString ("F3"));
		PlayerPrefs.SetString (supriseHeadPathKey + index, info.customHeadPath);

		PlayerPrefs.SetString (supriseEffectPathKey + index, info.effectPath);

		PlayerPrefs.SetString (supriseOriEffectPathKey + index, info.oriEffectPath);

		Debug.Log ("setSupriseEffectInfo.customHeadPath: " + info.customHeadPath);


	}

	Vector3 Vector3FromString(string vector3string)
	{
		Debug.Log ("Vector3FromString.vector3string: "+vector3string);
		// An empty string, which is what GetString returns for a key never set, yields the zero
		// vector. Otherwise the parentheses and spaces are removed and the text is split on
		// commas, which needs at least three parts.
		if (vector3string.Length > 0)
		{
			vector3string =vector3string.Replace("(", string.Empty);
			vector3string =vector3string.Replace(")", string.Empty);
			vector3string =vector3string.Replace(" ", string.Empty);
			char[] delimiterChars = { ',' };
			string[] stringArray = vector3string.Split(delimiterChars);
			
			float x = float.Parse(stringArray[0]);
			float y = float.Parse(stringArray[1]);
			float z = float.Parse(stringArray[2]);
			Vector3 splitV3 = new Vector3(x,y,z);
			return splitV3;
		}
		return new Vector3(0,0,0);
	}

	public SupriseEffectInfo getSupriseEffectInfo(int index)
	{

		SupriseEffectInfo info = new SupriseEffectInfo ();

		info.pos = Vector3FromString(PlayerPrefs.GetString (supriseHeadPosKey + index));
		Debug.Log ("getSupriseEffectInfo.pos: "+info.pos.ToString());
		info.scale = Vector3FromString(PlayerPrefs.GetString (supriseHeadScaleKey + index));
		info.rotate = Vector3FromString(PlayerPrefs.GetString (supriseHeadRotateKey + index));
		info.customHeadPath = PlayerPrefs.GetString (supriseHeadPathKey + index);
		info.effectPath = PlayerPrefs.GetString (supriseEffectPathKey + index);
		info.oriEffectPath = PlayerPrefs.GetString (supriseOriEffectPathKey + index);
		Debug.Log ("getSupriseEffectInfo.customHeadPath: " + info.customHeadPath);
		
		return info;
	}

	public bool isSupriseUnlocked(int index)
	{
		// GetInt returns 0 for a missing key, so an index that was never unlocked reads false;
		// only a stored value of exactly 1 counts.
		int value = PlayerPrefs.GetInt (surpriseUnlockKey+index);
		if(value == 1)
		{
			return true;
		}
		return false;
	}

	public void unlockSuprise(int index)
	{
		PlayerPrefs.SetInt (surpriseUnlockKey+index, 1);
	}

	public int getSurpriseIndex()
	{
		return PlayerPrefs.GetInt (surpriseIndexKey, 0);
	}
	
	public void setSurpriseIndex(int index)
	{
		// Only the upper bound is clamped; values below it are stored unchanged.
		if (index > maxSurpriseIndex) 
		{
			index = maxSurpriseIndex;
		}
		PlayerPrefs.SetInt (surpriseIndexKey, index);
	}
	public bool unlockedAllSurprise()
	{
		// True once the stored index reaches maxSurpriseIndex, which defaults to 7.
		return getSurpriseIndex()>=maxSurpriseIndex;
	}


	/// <summary>
	/// Lists newest first. It goes from the stored index down to 0, then wraps from the last slot
	/// down to just above the index, skipping files that are missing. Example: index 3 gives slots
	/// 3, 2, 1, 0, 9, 8, 7, 6, 5, 4. With -1 the first loop is empty and the second covers 9 to 0.
	/// </summary>
	public List<string> listAllPhoto()
	{
		List<string> photoList = new List<string> ();

		int photoIndex = getPhotoSavedIndex();
		for(int i=photoIndex; i>=0; i--)
		{
			string savePath = getPhotoSaveDir () + kPhotoSaveNamePre + i + kPhotoSaveNameExt;
			if(File.Exists(savePath))
			{
				photoList.Add(savePath);
			}
		}

		for(int i=kMaxPhoto-1; i>photoIndex; i--)
		{
			string savePath = getPhotoSaveDir () + kPhotoSaveNamePre + i + kPhotoSaveNameExt;
			if(File.Exists(savePath))
			{
				photoList.Add(savePath);
			}
		}
		return photoList;
	}

	public List<NewFacePath> listAllNewFace()
	{
		List<NewFacePath> newFaceList = new List<NewFacePath> ();
		
		int newFaceIndex = getNewFaceSavedIndex();
		for(int i=newFaceIndex; i>=0; i--)
		{
			string newFaceIconSaveFileName = kNewFaceIconSaveNamePre + i + kPhotoSaveNameExt;
			string newEarSaveFileName = kNewEarSaveNamePre + i + kPhotoSaveNameExt;
			string newEyeSaveFileName = kNewEyeSaveNamePre + i + kPhotoSaveNameExt;
			string faceSaveFileName = kNewFaceSaveNamePre + i + kPhotoSaveNameExt;
			string newNoseSaveFileName = kNewNoseSaveNamePre + i + kPhotoSaveNameExt;
			
			NewFacePath newFacePath = new NewFacePath ();
			newFacePath.faceIcon = getPhotoSaveDir () + newFaceIconSaveFileName;
			newFacePath.ear = getPhotoSaveDir () + newEarSaveFileName;
			newFacePath.eye = getPhotoSaveDir () + newEyeSaveFileName;
			newFacePath.face = getPhotoSaveDir () + faceSaveFileName;
			newFacePath.nose = getPhotoSaveDir () + newNoseSaveFileName;
			// The slot's filter index as saved by getNewFaceSavePath, or 0 if none was stored.
			newFacePath.typeIndex = PlayerPrefs.GetInt (kNewFaceSaveNamePre + i);

			// This loop keeps an entry when its icon file exists; the wrap-around loop below tests
			// the face file instead.
			if(File.Exists(newFacePath.faceIcon))
			{
				newFaceList.Add (newFacePath);
			}
		}
		
		for(int i=kMaxNewFace-1; i>newFaceIndex; i--)
		{

			string newFaceIconSaveFileName = kNewFaceIconSaveNamePre + i + kPhotoSaveNameExt;
			string newEarSaveFileName = kNewEarSaveNamePre + i + kPhotoSaveNameExt;
			string newEyeSaveFileName = kNewEyeSaveNamePre + i + kPhotoSaveNameExt;
			string faceSaveFileName = kNewFaceSaveNamePre + i + kPhotoSaveNameExt;
			string newNoseSaveFileName = kNewNoseSaveNamePre + i + kPhotoSaveNameExt;
			
			NewFacePath newFacePath = new NewFacePath ();
			newFacePath.faceIcon = getPhotoSaveDir () + newFaceIconSaveFileName;
			newFacePath.ear = getPhotoSaveDir () + newEarSaveFileName;
			newFacePath.eye = getPhotoSaveDir () + newEyeSaveFileName;
			newFacePath.face = getPhotoSaveDir () + faceSaveFileName;
			newFacePath.nose = getPhotoSaveDir () + newNoseSaveFileName;
			newFacePath.typeIndex = PlayerPrefs.GetInt (kNewFaceSaveNamePre + i);
			
			if(File.Exists(newFacePath.face))
			{
				newFaceList.Add (newFacePath);
			}
		}
		return newFaceList;
	}
	

	private const string flashLightOpenedKey = "FlashLightOpendKey";

	/// <summary>
	/// Shares its key with getFlashLightState: eOn, stored as 1, reads as opened, while eAuto,
	/// stored as 2, reads as not opened.
	/// </summary>
	public bool flashLightOpened()
	{
		return PlayerPrefs.GetInt(flashLightOpenedKey) == 1;
	}

	public void setFlashLightOpened(bool opened)
	{
		if (opened == true)
		{
			PlayerPrefs.SetInt(flashLightOpenedKey, 1);
		}
		else
		{
			PlayerPrefs.SetInt(flashLightOpenedKey, 0);
		}
	}

	public enum FlashlightState { eOff, eOn, eAuto }
	public FlashlightState getFlashLightState()
	{
		// The value stored by setFlashLightOpened maps directly to eOff (0) or eOn (1).
		return (FlashlightState)PlayerPrefs.GetInt(flashLightOpenedKey, (int)FlashlightState.eOff);
	}

	public void setFlashLightState(FlashlightState state)
	{
		PlayerPrefs.SetInt(flashLightOpenedKey, (int)state);
	}
	
	public string StreamingAssetsPath()
	{
		string path = string.Empty;
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
						path = "file:///" + Application.dataPath + "/StreamingAssets";
				} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
						path = "file:///" + Application.dataPath + "/Raw";
				} else if (Application.platform == RuntimePlatform.Android) {
						path = "jar:file://" + Application.dataPath + "!/assets";
				}
		return path;
	}
}
