using UnityEngine;
using System.IO;

public class SaveFileLoad : MonoBehaviour
{
    void Start()
    {
        // When no save can be loaded, each save section is written once with current values so the
        // next launch finds a full set of files.
        if(false == G_SaveCtr.Instance.Load())
        {
            // Outside Android the save folder is a relative path that may not exist yet, so it is
            // made before the first write.
            if ( Application.platform != RuntimePlatform.Android)
                Directory.CreateDirectory("./SaveData/");

            G_SaveCtr.Instance.Save_ItemData();
            G_SaveCtr.Instance.Save_BabyState();
            G_SaveCtr.Instance.Save_Avatar();
            G_SaveCtr.Instance.Save_CoinData();
            G_SaveCtr.Instance.Save_BabyColor();
        }
        // The mood was worked out when the scene woke, before the save was loaded, so it is worked
        // out again from the needs now held.
        G_Function.Instance.CheckBabyState();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
