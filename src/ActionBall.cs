/*
 * Animates one lottery capsule. On enable it resets to a fixed start point. It then rolls right to
 * a waypoint, flies to a slot chosen by nIndex while growing, and spins there until clicked.
 * Update runs a state machine in nStep (0 moving, 1 idle spin, 2 opening), and nSubStep splits the
 * move into two legs timed from dtCtrTime through G_Function.MoveObj and ScaleObj. Shared
 * G_Signal_Lotto state steers it: bSkip snaps the ball to its slot, and a click counts only in
 * BALL_SELECT. When the opening effect ends, the ball hides itself and posts its index in
 * nIdxGetItem, which ProcessLotto uses to show the prize.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionBall : MonoBehaviour
{
    /// <summary>
    /// Slot index 0 to 4. OnEnable uses it to pick vecTarget2, and it is reported as nIdxGetItem
    /// when the ball opens. Any other value leaves vecTarget2 at whatever it held before.
    /// </summary>
    public int nIndex;
    public Animator AniEffect;
    public AudioSource Audio_Ball;
    public AudioSource Audio_BallOpen;

    //-----------------------------------------------------------
    protected Vector2 vecStart;
    protected Vector2 vecTarget1;
    protected Vector2 vecTarget2;

    /// <summary>
    /// Start time of the current timed leg. It is reset at each leg change so MoveObj and ScaleObj
    /// measure from there.
    /// </summary>
    protected System.DateTime dtCtrTime;
    protected float fRotate;
    protected int nStep;
    protected int nSubStep;
    //-----------------------------------------------------------

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        dtCtrTime = System.DateTime.Now;
        //--- StartPos
        vecStart = new Vector3(-120, -185, 0);
        // The Vector3 values stored in Vector2 fields lose z, so the transform gets z 0.
        transform.position = vecStart;

        vecTarget1 = new Vector3(-10, -185, 0);
        switch (nIndex)
        {
            case 0: vecTarget2 = new Vector2(100, 100); break;
            case 1: vecTarget2 = new Vector2(300, 100); break;
            case 2: vecTarget2 = new Vector2(200, 0); break;
            case 3: vecTarget2 = new Vector2(100, -100); break;
            case 4: vecTarget2 = new Vector2(300, -100); break;
        }

        transform.localScale = new Vector3(0.8f, 0.8f, 1);
        fRotate = 0;
        SetRngColor();
        nStep = 0;
        nSubStep = 0;

        // The rolling sound starts on every enable. Stopping the open sound keeps a reused ball
        // silent until it is clicked again.
        Audio_Ball.Play();
        Audio_BallOpen.Stop();
    }


    // Update is called once per frame
    void Update()
    {
        switch (nStep)
        {
            case 0:
                MoveBall();
                break;
            case 1:
                // Idle spin of 3 degrees per frame, slower than the 15 per frame used while
                // moving. It is counted per frame, not per second.
                fRotate -= 3.0f;
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, fRotate));
                break;
            case 2:
                string strName = AniEffect.GetComponent<SpriteRenderer>().sprite.name;
                // Polls the effect's current sprite. Once the animation shows effect_capsule_0007,
                // the ball deactivates and hands its index to the shared signal, so this step ends
                // by disabling the object rather than by changing nStep.
                if (strName == "effect_capsule_0007")
                {
                    gameObject.active = false;
                    G_Signal_Lotto.Instance.nIdxGetItem = nIndex;
                }
                break;
        }
    }

    //-----------------------------------------------------------
    protected void SetRngColor()
    {
        // Random.Range with int bounds excludes 6, so each of the six colours can be drawn.
        switch (Random.Range(0, 6))
        {
            case 0: gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("7_lotto/capsule_blue"); break;
            case 1: gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("7_lotto/capsule_green"); break;
            case 2: gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("7_lotto/capsule_pink"); break;
            case 3: gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("7_lotto/capsule_purple"); break;
            case 4: gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("7_lotto/capsule_red"); break;
            case 5: gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("7_lotto/capsule_yellow"); break;
        }
    }

    protected void MoveBall()
    {
        switch (nSubStep)
        {
            case 0:
                Vector3 vecCalc = G_Function.Instance.MoveObj(dtCtrTime, vecStart, vecTarget1, 200);
                // Exact float compare on x: the first leg ends only when MoveObj returns exactly
                // vecTarget1.x. The clock is then reset for the second leg.
                if (vecCalc.x == vecTarget1.x)
                {
                    dtCtrTime = System.DateTime.Now;
                    nSubStep = 1;
                }
                transform.position = vecCalc;
                fRotate -= 15.0f;
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, fRotate));
                break;
            case 1:
                Vector3 vecCalc2 = G_Function.Instance.MoveObj(dtCtrTime, vecTarget1, vecTarget2, 300);
                float fScale = G_Function.Instance.ScaleObj(dtCtrTime, 0.8f, 1.0f, 300);
                // The second leg ends when the scale reaches 1.0, not on position, so the position
                // is then set exactly to vecTarget2.
                if (fScale >= 1.0f)
                {
                    dtCtrTime = System.DateTime.Now;
                    vecCalc2 = vecTarget2;
                    nStep = 1;
                }
                transform.position = vecCalc2;
                transform.localScale = new Vector3(fScale, fScale, 1);
                fRotate -= 15.0f;
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, fRotate));
                break;
        }

        // Skip is checked after the leg update, so it overrides this frame's position. Scale stays
        // at whatever it reached.
        if (G_Signal_Lotto.Instance.bSkip)
        {
            transform.position = vecTarget2;
            nStep = 1;
        }
    }

    private void OnMouseDown()
    {
        // A click counts only once the ball is idle in its slot and the round is in BALL_SELECT.
        // nStep 2 then blocks repeat clicks.
        if (G_Signal_Lotto.Instance.eStepLotto == G_Signal_Lotto.STEP_LOTTO.BALL_SELECT && nStep == 1)
        {
            AniEffect.Play("Effect_Capsule");
            Audio_BallOpen.Play();
            nStep = 2;
        }

    }
}
