/*
 * Saves and restores the shared state in G_Signal_Data as one binary file per part: six
 * ItemInfo_N.df item files, BabyState.df, Avatar.df, EtcData.df and Color.df. Each Save_ method
 * writes one part, while Load reads all of them in a fixed order and reports any failure as false.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public sealed class G_SaveCtr {
	public static G_SaveCtr Instance
	{
		get
		{
			if(me == null)
			{
				me = new G_SaveCtr();
			}

			return me;
		}
	}
	private static G_SaveCtr me = null;

	// 파일 경로	
	protected string t_FilePath = "/SaveData/";
	
	// 생성자
	private G_SaveCtr()
	{
		// On Android files go under persistentDataPath; elsewhere the path is ./SaveData/,
		// relative to the working directory, and that folder must exist for FileStream to open
		// files in it.
		if(Application.platform == RuntimePlatform.Android)
		{
			t_FilePath = Application.persistentDataPath + "/";
		}
		else
		{
			t_FilePath = ("." + t_FilePath);
		}
	}

	// 저장 파일에서 허용된 타입만 읽도록 제한
	private sealed class SaveDataBinder : SerializationBinder
	{
		/// <summary>
		/// Only the type name is checked and the assembly name is ignored; any type not listed
		/// throws SerializationException, which Load turns into false.
		/// </summary>
		public override System.Type BindToType(string assemblyName, string typeName)
		{
			if(typeName == typeof(G_Signal_Data.ITEM_INFO).FullName) return typeof(G_Signal_Data.ITEM_INFO);
			if(typeName == typeof(stCoinInfo).FullName) return typeof(stCoinInfo);
			if(typeName == typeof(int).FullName) return typeof(int);
			if(typeName == typeof(int[]).FullName) return typeof(int[]);
			if(typeName == typeof(bool).FullName) return typeof(bool);

			throw new SerializationException("Unexpected type in save data: " + typeName);
		}
	}

	// 시리얼라이즈!
	// 바이너리 파일로 만들어 준다!
	public static void BinarySerialize<T>(T t, string filePath)
	{
		// FileMode.Create replaces an existing file; errors from the stream or formatter reach the
		// caller.
		using(FileStream fl = new FileStream(filePath, FileMode.Create))
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Serialize(fl, t);
		}
	}
	
	// 디시리얼라이즈!
	// 바이너리 파일로 만들어진 걸 다시 class로 만들어 준다!
	public static T BinaryDeserialize<T>(string filePath)
	{
		BinaryFormatter formatter = new BinaryFormatter();
		formatter.Binder = new SaveDataBinder();
		using(FileStream fl = new FileStream(filePath, FileMode.Open))
		{
			return (T)formatter.Deserialize(fl);
		}
	}

	[System.Serializable]
	public struct stCoinInfo
	{
		public bool bInfinityMode;
		public int nCoin;
	}
	
	
	
	
	
	
	
	
	
	
	// Save.
	public void Save_ItemData()
	{
		//----------------------------------
		for(int idx = 0 ; idx < G_Signal_Data.Instance.tItem.Length ; ++idx)
		{
			BinarySerialize<G_Signal_Data.ITEM_INFO>(G_Signal_Data.Instance.tItem[idx], t_FilePath + "ItemInfo_" + idx.ToString() + ".df");
		}
	}
	
	public void Save_BabyState()
	{
		BinarySerialize<int[]>(G_Signal_Data.Instance.TypeByState, t_FilePath + "BabyState.df");
	}
	
	public void Save_Avatar()
	{
		BinarySerialize<int[]>(G_Signal_Data.Instance.BabyAvatar, t_FilePath + "Avatar.df");
	}

	public void Save_CoinData()
	{
		stCoinInfo tinfo = new stCoinInfo();
		tinfo.bInfinityMode = G_Signal_Data.Instance.bInfinityMode;
		tinfo.nCoin  = G_Signal_Data.Instance.nCoin;

		BinarySerialize<stCoinInfo>(tinfo, t_FilePath + "EtcData.df");
	}

	public void Save_BabyColor()
	{
		BinarySerialize<int>(G_Signal_Data.Instance.nBabyColor, t_FilePath + "Color.df");
	}
	
	
	
	// Load.
	public bool Load()
	{
		//----------------------------------
		try
		{
			// Values are copied into the existing nCount arrays, so their lengths stay as
			// G_Signal_Data built them; a saved array longer than that throws and Load returns
			// false.
			for(int idx = 0 ; idx < G_Signal_Data.Instance.tItem.Length ; ++idx)
			{
				G_Signal_Data.ITEM_INFO tTmInfo = BinaryDeserialize<G_Signal_Data.ITEM_INFO>(t_FilePath + "ItemInfo_" + idx.ToString() + ".df");
				G_Signal_Data.Instance.tItem[idx].bEnable = tTmInfo.bEnable;
				for(int i = 0 ; i < tTmInfo.nCount.Length ; ++i)
				{
					G_Signal_Data.Instance.tItem[idx].nCount[i] = tTmInfo.nCount[i];
				}
			}

			// Must follow the item loop, because it reads the nCount values just restored.
			G_ItemDef.Instance.Load();
			
			G_Signal_Data.Instance.TypeByState = BinaryDeserialize<int[]>(t_FilePath + "BabyState.df");
			
			G_Signal_Data.Instance.BabyAvatar = BinaryDeserialize<int[]>(t_FilePath + "Avatar.df");
			
			stCoinInfo tEtc = BinaryDeserialize<stCoinInfo>(t_FilePath + "EtcData.df");
			G_Signal_Data.Instance.bInfinityMode = tEtc.bInfinityMode;
			G_Signal_Data.Instance.nCoin = tEtc.nCoin;
			
			G_Signal_Data.Instance.nBabyColor = BinaryDeserialize<int>(t_FilePath + "Color.df");

			return true;
		}
		catch(System.Exception)
		{
			// A missing file also throws and lands here; parts read before the failure stay
			// applied.
			return false;
		}
	}


}
