using UnityEngine;
using UnityEngine.UI;

public class ClickFood3 : MonoBehaviour {

    // ImgFood3Pice : response the food image when mouse drag started 
    public Image ImgFood3Pice;
    protected Vector3 vDownPos;

	// Use this for initialization
	void Start () {
        ImgFood3Pice.gameObject.active = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnMouseDown()
    {
        // The press position lets a plain tap be told apart from a drag.
        vDownPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    void OnMouseDrag()
    {
        // set image object once 
        if(vDownPos != 
            Camera.main.ScreenToWorldPoint(Input.mousePosition))
        {
            if(false == ImgFood3Pice.gameObject.active)
            {
                // Index 0 to 3 picks the fruit; any other value keeps the previous sprite.
                switch(G_Signal_Food.Instance.nFood3_Idx)
                {
                    case 0:
                        ImgFood3Pice.sprite = (Sprite)Resources.Load("1_food/apple", typeof(Sprite));
                    break;
                    case 1:
                        ImgFood3Pice.sprite = (Sprite)Resources.Load("1_food/banana", typeof(Sprite));
                    break;
                    case 2:
                        ImgFood3Pice.sprite = (Sprite)Resources.Load("1_food/blueberry", typeof(Sprite));
                    break;
                    case 3:
                        ImgFood3Pice.sprite = (Sprite)Resources.Load("1_food/strawberry", typeof(Sprite));
                    break;
                }

                ImgFood3Pice.gameObject.active = true;
            }
        }

        // change image location : when mouse drag is started 
        Vector3 vNowPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        vNowPos.z = 0f;
        ImgFood3Pice.transform.position = vNowPos;

        // eating image comparable distance
        if(ImgFood3Pice.gameObject.active)
        {
            // The drop zone is a box centred at (0, 37), 60 wide each side and 50 tall each side:
            // x in (-60, 60), y in (-13, 87).
            Vector3 vEatPos = new Vector3(0f,37f,0);
            float fEatCenterX = 60f;
            float fEatCenterY = 50f;
            if((vEatPos.x - fEatCenterX < vNowPos.x && vEatPos.x + fEatCenterX > vNowPos.x) &&
               (vEatPos.y - fEatCenterY < vNowPos.y && vEatPos.y + fEatCenterY > vNowPos.y))
            {
                // Assigned only on change so the baby state is not rewritten every drag frame.
                if(G_Signal_Data.BABY_STATE.EAT_READY != G_Signal_Data.Instance.eBabyState)
                    G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.EAT_READY;
            }
            else
            {
                // reset baby Sprite at mouse drag out
                G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.HAPPY;
            }
        }
    }

    void OnMouseUp()
    {
        // z is not zeroed here; only x and y are tested.
        Vector3 vNowPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // find mouse drag object 
        if(ImgFood3Pice.gameObject.active)
        {
            Vector3 vEatPos = new Vector3(0f,37f,0);
            float fEatCenterX = 60f;
            float fEatCenterY = 50f;
            // eating image comparable distance
            if((vEatPos.x - fEatCenterX < vNowPos.x && vEatPos.x + fEatCenterX > vNowPos.x) &&
               (vEatPos.y - fEatCenterY < vNowPos.y && vEatPos.y + fEatCenterY > vNowPos.y))
            {
                // dropped on the baby : eat 
                G_Signal_Data.Instance.bBabyStateReset = true;
                G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.EAT_FOOD3;
                // Each bite moves the eat level one step; ProcessFood ends the game at 4.
                G_Signal_Food.Instance.nFood3_EatLevel += 1;
            }
            // The piece hides after every drop, whether or not it landed on the baby.
            ImgFood3Pice.gameObject.active = false;
        }
        // if it's not find mouse drag , then just touch image click event for food 3 
        else
        {
            // A plain tap counts as a bite, same as a drop on the baby.
            G_Signal_Data.Instance.bBabyStateReset = true;
            G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.EAT_FOOD3;
            G_Signal_Food.Instance.nFood3_EatLevel += 1;
        }
    }
}
