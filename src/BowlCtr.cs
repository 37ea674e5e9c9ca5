/*
 * Mirrors the shared food-2 state in G_Signal_Food onto the bowl images. Each frame Update
 * compares the milk level, cereal type and cereal level with the values it last applied, and
 * redraws only when one has changed. Levels 1 to 3 show the single image at index level minus one,
 * and level 0 hides them all. Start hides every image first.
 */
using UnityEngine;
using UnityEngine.UI;

// ProcessFood2 BowlCtr : BOWL controll 
public class BowlCtr : MonoBehaviour {

    protected const int MAX_LEVEL = 3;

    // milk control : milk, cereal 
    public Image[] ImgMilk = new Image[MAX_LEVEL];
    public Image[] ImgCereal = new Image[MAX_LEVEL];

    protected int nBeforeMilkLvl;
    protected int nBeforeCerealLvl;
    /// <summary>
    /// -1 stands for no cereal picked, so the first pick, even type 0, counts as a change and loads
    /// sprites.
    /// </summary>
    protected int nBeforeCerealType;

	// Use this for initialization
	void Start () 
    {
        for(int i =0; i < MAX_LEVEL; i ++)
        {
            ImgMilk[i].gameObject.active = false;
            ImgCereal[i].gameObject.active = false;
        }
        nBeforeMilkLvl = 0;
        nBeforeCerealLvl = 0;
        nBeforeCerealType = -1;
    }
	// Update is called once per frame
	void Update () 
    {        
        // milk level 
        if(nBeforeMilkLvl != G_Signal_Food.Instance.nFood2_MilkLevel)
        {
            for(int i =0; i < MAX_LEVEL; i ++)
                ImgMilk[i].gameObject.active = false;

            // active only the image of the selected level 
            if(0 != G_Signal_Food.Instance.nFood2_MilkLevel)
                ImgMilk[ (G_Signal_Food.Instance.nFood2_MilkLevel - 1) ].gameObject.active = true;

            nBeforeMilkLvl = G_Signal_Food.Instance.nFood2_MilkLevel ;
        }
        // 시리얼 그릇채우기 
        if(nBeforeCerealType != G_Signal_Food.Instance.nFood2_SelCereal)
        {
            string strImgPath = "1_food/";
            switch(G_Signal_Food.Instance.nFood2_SelCereal)
            {
                case 0:
                strImgPath += "corn_000";
                break;
                case 1:
                strImgPath += "choco_000";
                break;
                case 2:
                strImgPath += "marshmallow_000";
                break;
                case 3:
                strImgPath += "rainbow_000";
                break;
                case 4:
                strImgPath += "heart_000";
                break;
            }

            // Example: type 1 builds 1_food/choco_000, and this loop loads choco_0001 to
            // choco_0003. Hidden images get the new sprites too, so a level shown later already
            // has the current type.
            for( int i = 0; i < MAX_LEVEL; i ++ )
                ImgCereal[i].sprite = (Sprite)Resources.Load(strImgPath+(i + 1), typeof(Sprite)); 

            nBeforeCerealType = G_Signal_Food.Instance.nFood2_SelCereal;                    
        }
        if(nBeforeCerealLvl != G_Signal_Food.Instance.nFood2_CerealLevel)
        {
            for(int i =0; i < MAX_LEVEL; i ++)
                ImgCereal[i].gameObject.active = false;
            // Saved before the early return so that level 0 is handled once, not again every
            // frame.
            nBeforeCerealLvl = G_Signal_Food.Instance.nFood2_CerealLevel;
            
            if(0 == G_Signal_Food.Instance.nFood2_CerealLevel)
                return;
            else
                ImgCereal[(G_Signal_Food.Instance.nFood2_CerealLevel - 1)].gameObject.active = true;
        }
	}
}
