/*
 * Keeps a horizontal strip of four items snapped so one item is centred, and stores that item's
 * index in G_Signal_Food.Instance.nFood3_Idx. When nMosueState or nMosueState_Disable is 3, the
 * strip snaps to a slot from its current x. The bBtLeft and bBtRight flags step the index by one,
 * clamped to 0 to 3. Each flag and state is cleared once handled, so it acts once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProcessScrollBox_Food3 : MonoBehaviour
{
    /// <summary>
    /// Item i is centred when the strip's local x is 267 - i * 178, that is 267, 89, -89 or -267.
    /// </summary>
    protected const int     MAX_ITEM = 4;
    protected const float   fItemWidth = 178;

    public GameObject       goScrollBox = null;
    protected float         fFirstCenterX = 0f;

    void Start () 
	{
        fFirstCenterX = 267.0f;                    
        Vector3 vPos = goScrollBox.transform.localPosition;
        vPos.x = fFirstCenterX;
        goScrollBox.transform.localPosition = vPos;

        G_Signal_Food.Instance.nFood3_Idx = 0;                            
    }    

    void Update ()
    {
        Vector3 vPos = goScrollBox.transform.localPosition;

        if ((G_Signal_Common.Instance.nMosueState == 3)||(G_Signal_Common.Instance.nMosueState_Disable == 3))
        {
            for ( int i=0; i<MAX_ITEM; i++)
            {
                // Snaps to the first item whose left boundary, half an item (89) past its centre,
                // is at or left of the current x. If x is below every boundary, the last item snaps.
                if ( ( fFirstCenterX - (( i * fItemWidth) + 89 ) ) <= vPos.x || i == MAX_ITEM - 1 )
                {
                    // Example: at x = 0, i = 0 fails (178 <= 0 is false) and i = 1 passes (0 <=
                    // 0), so the strip snaps to 89 with index 1.
                    vPos.x = fFirstCenterX - ( i * fItemWidth );
                    G_Signal_Food.Instance.nFood3_Idx = i;

                    goScrollBox.transform.localPosition = vPos;
                    break;    
                }
            }

            // Clearing both states makes the snap run once per setting instead of every frame.
            G_Signal_Common.Instance.nMosueState = 0;
            G_Signal_Common.Instance.nMosueState_Disable = 0;
        }

        
        if ( G_Signal_Food.Instance.bBtLeft )
        {
            G_Signal_Food.Instance.nFood3_Idx --;
            if ( G_Signal_Food.Instance.nFood3_Idx < 0 )
            {
                G_Signal_Food.Instance.nFood3_Idx = 0;
            }
                                                                                       
            // The position is rebuilt from the clamped index, so pressing left at index 0 leaves
            // the strip at 267.
            vPos.x = fFirstCenterX - (G_Signal_Food.Instance.nFood3_Idx * fItemWidth);
            
            goScrollBox.transform.localPosition = vPos;
            G_Signal_Food.Instance.bBtLeft = false;
        }

        if ( G_Signal_Food.Instance.bBtRight )
        {
            G_Signal_Food.Instance.nFood3_Idx ++;
            if ( G_Signal_Food.Instance.nFood3_Idx >= MAX_ITEM )
            {
                G_Signal_Food.Instance.nFood3_Idx = MAX_ITEM -1;
            }            
            vPos.x = fFirstCenterX - (G_Signal_Food.Instance.nFood3_Idx * fItemWidth);
            goScrollBox.transform.localPosition = vPos;
            G_Signal_Food.Instance.bBtRight = false;
        }
    }    
}
