using UnityEngine;

// lotto coin button : open coin shop popup 
public class ClickCoinBT : MonoBehaviour {

    void OnMouseUp()
    {
        // Only raises a flag; Process opens the popup on the lotto page and clears it on the next
        // page change.
        G_Signal_Lotto.Instance.bPopupOpen = true;
    }
}
