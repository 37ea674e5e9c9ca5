/*
 * Each time the object is enabled, it shows the item picked for purchase. It sizes the image for a
 * hat or an accessory, shows the price stored at nIdx - 1, and loads the sprite named by nIdx.
 */
using UnityEngine;

using UnityEngine.UI;

public class PopupViewBoxCtr : MonoBehaviour 
{
	public G_ItemDef.TYPE eType;
	public int nIdx;
	public Image ImgView;
	public Text txCoin;

	// Use this for initialization
	void Start () 
	{
	}

	void OnEnable()
	{
		string szPath = string.Empty;
		switch(eType)
		{
		case G_ItemDef.TYPE.HAT:
			ImgView.rectTransform.sizeDelta = new Vector2(260.0f, 200.0f);
			szPath = "5_cloth/hat_";
			txCoin.text = G_ItemDef.Instance.nHatPrice[nIdx - 1].ToString();
			break;
		case G_ItemDef.TYPE.ACC:
			ImgView.rectTransform.sizeDelta = new Vector2(211.0f, 104.0f);
			szPath = "5_cloth/acc_";
			txCoin.text = G_ItemDef.Instance.nAccPrice[nIdx - 1].ToString();
			break;
		}

		// The number is zero-padded to four digits: nIdx 7 gives hat_0007 and nIdx 12 gives
		// hat_0012.
		if(nIdx >= 10)
		{
			szPath = szPath + "00" + nIdx.ToString();
		}
		else
		{
			szPath = szPath + "000" + nIdx.ToString();
		}

		ImgView.sprite = Resources.Load(szPath, typeof(Sprite)) as Sprite;
	}

	// Update is called once per frame
	void Update () 
	{
	}
}
