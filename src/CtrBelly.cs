/*
 * Runs one belly spot that responds to two tools. When a collider tagged "STS" touches it, it
 * spawns five red points 500 ms apart and hides itself once the last point is gone. When
 * G_Signal_Hospital.bSetBandTime is raised, it enables its collider and spawns small red points
 * every 800 ms until a "Band" collider touches it. nStep holds the phase: 0 idle, 1 spawning, 2
 * waiting, 3 band mode. The band touch passes this spot's position and transform to the shared
 * signal objects.
 */
using UnityEngine;

public class CtrBelly : MonoBehaviour {

    protected int nStep; //0.속탕에 대기중, 1 STS의 목소리에 의해 pointe추가 중, 2 : 다하고 대기중
    protected System.DateTime dtCtrTime;
    protected int nCount;
    protected GameObject goLastRedpoint;
    protected bool bBanding;

	// Use this for initialization
	void Start () {
	
	}

    void OnEnable()
    {
        nStep = 0;
        nCount = 0;
        bBanding = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "STS")
        {
            dtCtrTime = System.DateTime.Now;
            nStep = 1;
        }
        // Publishes where the band landed through the two singletons and stops the small points in
        // step 3.
        if( other.tag == "Band")
        {
            G_Signal_Common.Instance.vTmPos = this.transform.position;
            G_Signal_Hospital.Instance.tpBandTrigger = this.transform;
            bBanding = true;
        }
    }

    protected GameObject MakeRedPoint()
    {
        GameObject go = new GameObject("RedPoint");
        go.AddComponent<CtrRedPoint>();
        go.GetComponent<CtrRedPoint>().SetData(1.5f, 1.0f, 800);
        go.transform.parent = this.transform;
        go.transform.position = this.transform.position;

        return go;
    }

    protected GameObject MakeRedPoint_Small()
    {
        GameObject go = new GameObject("RedPoint");
        go.AddComponent<CtrRedPoint>();
        go.GetComponent<CtrRedPoint>().SetData(0.6f, 0.2f, 1000);
        go.transform.parent = this.transform;
        go.transform.position = this.transform.position;

        return go;
    }
    
    /// <summary>
    /// 일단 외부에서 이 배가 STS를 눌렸음을 판단하는 것
    /// </summary>
    /// <returns></returns>
    public bool CheckSTSTrigger()
    {
        // Any non-zero step returns true, so band mode (step 3) also reports true, not only an STS
        // touch.
        if( 0 != nStep)
        {
            return true;
        }
        return false;
    }

	// Update is called once per frame
	void Update () {
        switch( nStep)
        {
            case 0:
                if (true == G_Signal_Hospital.Instance.bSetBandTime)
                {
                    this.GetComponent<BoxCollider2D>().enabled = true;
                    nStep = 3;
                    G_Signal_Hospital.Instance.bSetBandTime = false;
                }
                break;
            case 1:
                if(true == G_Function.Instance.CheckTimeOver(dtCtrTime, 500))
                {
                    goLastRedpoint = MakeRedPoint();
                    dtCtrTime = System.DateTime.Now;
                    nCount++;
                    if(5 <= nCount)
                    {
                        nStep = 2;
                    }
                }
                break;
            case 2:
                // A destroyed GameObject compares equal to null in Unity, so this waits until the
                // fifth red point is gone before hiding the belly.
                if( null == goLastRedpoint)
                {
                    this.gameObject.active = false;
                }
                break;
            case 3:
                // Without braces this if governs the timer check below, so small points stop once
                // bBanding is set.
                if( false == bBanding)
                if (true == G_Function.Instance.CheckTimeOver(dtCtrTime, 800))
                {
                    MakeRedPoint_Small();
                    dtCtrTime = System.DateTime.Now;
                }
                break;
        }
	}
}
