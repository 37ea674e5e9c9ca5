/*
 * Drives one bacterium sprite that bobs up and down and drifts sideways around a base point,
 * shrinks when sprayed, and blinks out and destroys itself after the third spray. OnEnable resets
 * the state, SetPosition fixes the base point, and each Update adds the offset built by
 * Process_Motion and Process_Moving to that base. OnTriggerStay2D reacts to a collider tagged
 * "SpayGas" by swapping the sprite and starting a 700 ms pause, which Process_Trigger ends;
 * bobbing and drifting stop during the pause. After death, Update only runs the blink.
 */
using UnityEngine;
using UnityEngine.UI;

public class CtrBacteria : MonoBehaviour {

    
    /// <summary>
    /// 0 while the vertical offset rises, 1 while it falls; Process_Motion flips it at the ±10
    /// bounds.
    /// </summary>
    protected int nMotion;
    /// <summary>
    /// Offset added to vStdPos each frame; x comes from the sideways drift and y from the bobbing.
    /// </summary>
    protected Vector3 vAddPos;
    protected Vector3 vStdPos;
    protected float fMoveTargetPos;    //w목표 위치를 저장한다
    protected float fUpDownSpeed;
    protected System.DateTime dtCtrTime;
    protected int nMoveDelay;
    protected int nMoveing;           //-1: Delay, 0: left진행, 1: right진행
    /// <summary>
    /// True from a counted spray hit until Process_Trigger clears it; while true, further gas
    /// contact is not counted and the offset stops changing.
    /// </summary>
    protected bool bTrigger;
    protected System.DateTime dtTrigger;
    protected int nTriggerCount;
    protected bool bDie;
    protected int nDieModeCovertCount;
    protected System.DateTime dtDieCvtTime;
    protected bool bDieState;            //약이 산화되어 죽었을때 반짝거림

	// Use this for initialization
	void Start () {
        gameObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("8_hospital/indigestion_bacteria_a");
        gameObject.AddComponent<RectTransform>();
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(103, 97);
        // The 80×70 collider is smaller than the 103×97 image, so gas has to overlap the body
        // itself to count.
        gameObject.AddComponent<BoxCollider2D>();
        gameObject.GetComponent<BoxCollider2D>().size = new Vector2(80, 70);

	}

    void OnEnable()
    {
        // Resets offsets, timers and counters on every enable; the random speed of 0.8–1.2 per
        // frame and first wait of 500–1499 ms make each bacterium move differently.
        vAddPos = new Vector3(0, 0);
        vStdPos = new Vector3(0, 0);
        fUpDownSpeed = Random.Range(0.8f, 1.2f);
        nMoveDelay = Random.Range(500, 1500);
        dtCtrTime = System.DateTime.Now;
        nMoveing = -1;
        bTrigger = false;
        nTriggerCount = 0;
        bDie = false;
        nMotion = 0;
        nDieModeCovertCount = 0;
        bDieState = false;
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // A hit counts only when no earlier hit is still active, so gas that stays over the body
        // counts once per 700 ms pause rather than on every physics step.
        if(false == bTrigger)
        {
            if (other.tag == "SpayGas")
            {
                gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("8_hospital/indigestion_bacteria_b");
                dtTrigger = System.DateTime.Now;
                bTrigger = true;
                nTriggerCount++;
                // The first hit scales to 0.8 and the second to 0.6; the third keeps the scale and
                // enters the death blink below.
                switch (nTriggerCount)
                {
                    case 1:
                        GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 1);
                        break;
                    case 2:
                        GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 1);
                        break;
                    case 3:
                        break;
                }
                // After death bTrigger is never cleared, because Update no longer calls
                // Process_Trigger, so later gas contact is ignored.
                if (3 <= nTriggerCount)
                {
                    nDieModeCovertCount = 0;
                    bDieState = true;
                    GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    dtDieCvtTime = System.DateTime.Now;
                    bDie = true;
                }
            }
        }
    }

    /// <summary>
    /// Sets the base point the offsets are added to; call it after enabling, because OnEnable
    /// zeroes vStdPos.
    /// </summary>
    public void SetPosition(Vector3 vPos)
    {
        vStdPos = vPos;
        this.transform.position = vPos;
    }

    protected void Process_Motion()
    {
        // Direction flips only after a step has passed the bound, so y can overshoot ±10 by less
        // than one step: at speed 1.2 it goes from 9.6 to 10.8 and turns on the next frame.
        switch(nMotion)
        {
            case 0:
                if (vAddPos.y < 10)
                {
                    vAddPos.y += fUpDownSpeed;
                }
                else
                {
                    nMotion = 1;
                }
                break;
            case 1:
                if ( vAddPos.y > -10)
                {
                    vAddPos.y -= fUpDownSpeed;
                }
                else
                {
                    nMotion = 0;
                }
                break;
        }
    }

    protected void CheckMoveing()
    {
        // Once the random wait has passed, picks a 50-unit move: forced left at x of 100 or more,
        // forced right at -100 or less, otherwise Random.Range(0, 2), which gives 0 or 1. Because
        // x starts at 0 and moves in whole steps of 50, it only rests on -100, -50, 0, 50 or 100.
        if( -1 == nMoveing)
        {
            if( nMoveDelay <= (System.DateTime.Now - dtCtrTime).TotalMilliseconds)
            {
                if( 100 <= vAddPos.x)
                {
                    nMoveing = 0;
                }
                else if (-100 >= vAddPos.x)
                {
                    nMoveing = 1;
                }
                else
                {
                    nMoveing = Random.Range(0, 2);
                }
                switch(nMoveing)
                {
                    case 0: //left이동
                        fMoveTargetPos = vAddPos.x - 50.0f;
                        break;
                    case 1:
                        fMoveTargetPos = vAddPos.x + 50.0f;
                        break;
                }
            }
        }
    }

    protected void Process_Moving()
    {
        // Moves one unit per frame toward the target, then restarts the wait with a new delay of
        // 500–1499 ms.
        switch(nMoveing)
        {
            case -1:        //대기 중 일 때
                CheckMoveing();
                break;
            case 0:
                vAddPos.x--;
                if( fMoveTargetPos >= vAddPos.x)
                {
                    dtCtrTime = System.DateTime.Now;
                    nMoveDelay = Random.Range(500, 1500);
                    nMoveing = -1;
                }
                break;
            case 1:
                vAddPos.x++;
                if( fMoveTargetPos <= vAddPos.x)
                {
                    dtCtrTime = System.DateTime.Now;
                    nMoveDelay = Random.Range(500, 1500);
                    nMoveing = -1;
                }
                break;
        }
    }

    protected void Process_Trigger()
    {
        if(true == bTrigger)
        {
            // After 700 ms the normal sprite returns and the next gas contact can count again.
            if( 700 <= ((System.DateTime.Now - dtTrigger).TotalMilliseconds))
            {
                gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("8_hospital/indigestion_bacteria_a");
                bTrigger = false;
            }
        }
    }

    // Update is called once per frame
	void Update () {
        // Position is rewritten every frame, even during the pause, so the body stays at the base
        // point plus the frozen offset.
        if( false == bDie)
        {
            if( false == bTrigger)
            {
                Process_Motion();
                Process_Moving();
            }
            Process_Trigger();
            this.transform.position = new Vector3(vStdPos.x + vAddPos.x, vStdPos.y + vAddPos.y, vStdPos.z);
        }
        else
        {
            // Each time the check passes, alpha toggles between 0.4 and 1, and each return to 1 is
            // counted; because bDieState starts true, the object is destroyed on the sixth toggle,
            // its third return to full alpha.
            if( 200 <= (System.DateTime.Now - dtDieCvtTime).Milliseconds)
            {
                dtDieCvtTime = System.DateTime.Now;
                if( true == bDieState)
                {
                    GetComponent<Image>().color = new Color(1, 1, 1, 0.4f);
                    bDieState = false;
                }
                else
                {
                    GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    bDieState = true;
                    nDieModeCovertCount++;
                    if(3 <= nDieModeCovertCount)
                    {
                        Object.DestroyObject(gameObject);
                    }
                }
            }
        }
    }
}
