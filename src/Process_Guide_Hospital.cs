/*
 * Drives on-screen hints through a GtrGuide helper in five modes: one repeating animation point, a
 * chain of animation points, an image sliding between two points, an image sliding along a path,
 * and a spin over a set of points. The public Set methods arm a mode and restart its timer, and
 * Update runs every mode each frame and then calls tGtrGuide.Process(). The two animation modes
 * share nAniStep and dtCtrtime_Ani. The image, path and spin modes share nImgStep, nIndexImg,
 * dtCtrtime_Img and vPosGroupImg, so arming one of them resets the progress of the others. Each
 * mode waits 2100 ms after arming before its first hint, and SetUnActive or OnEnable hides both
 * visuals and clears every mode flag.
 */
using UnityEngine;
using System;


public class Process_Guide_Hospital : MonoBehaviour
{
    public GameObject goAniGuide;
    public UnityEngine.UI.Image ImgGuide;

    protected DateTime dtDelay;
    protected bool bFirst;

    protected int nAniStep;
    protected int nImgStep;

    protected bool bActiveAni;
    protected bool bActiveImg;
    protected DateTime dtCtrtime_Ani;
    protected DateTime dtCtrtime_Img;

    protected Vector3 vPos_Ani;
    protected Vector3 vPos_SImg;
    protected Vector3 vPos_EImg;

    protected bool bActiveSpin;

    protected bool bActiveGroupImg;
    /// <summary>
    /// Shared by the path mode and the spin mode; only the first nCountImgPos entries are read.
    /// </summary>
    protected Vector3[] vPosGroupImg;
    protected int nCountImgPos;
    protected int nIndexImg;


    protected bool bActiveGroupAni;
    protected Vector3[] vPosGroupAni;
    protected int nCountAniPos;
    protected int nIndexAni;

    /// <summary>
    /// Created by the field initializer; Start passes it the inspector's animation object and
    /// image.
    /// </summary>
    protected GtrGuide tGtrGuide = new GtrGuide();
	// Use this for initialization
	void Start () 
    {
        tGtrGuide.Init(goAniGuide, ImgGuide);
        tGtrGuide.SetUnActieGAni();
        tGtrGuide.SetUnActieGImg();
    }

    void OnEnable()
    {
        dtDelay = DateTime.Now;
        bFirst = true;

        tGtrGuide.SetUnActieGAni();
        tGtrGuide.SetUnActieGImg();
        nAniStep = 0;
        nImgStep = 0;
        bActiveAni = false;
        bActiveImg = false;
        bActiveGroupAni = false;
        nCountAniPos = 0;
        nIndexAni = 0;

        bActiveSpin = false;

        bActiveGroupImg = false;
        nCountImgPos = 0;
        nIndexImg = 0;
    }

    /// <summary>
    /// Arming this does not clear bActiveGroupAni, and both modes step through nAniStep, so a
    /// caller that wants only this mode should call SetUnActive first.
    /// </summary>
    public void SetActiveAni (Vector3 vPos)
    {
        vPos_Ani = vPos;
        dtCtrtime_Ani = DateTime.Now;
        nAniStep = 0;
        bActiveAni = true;
    }

    /// <summary>
    /// The array is kept by reference, not copied, and nCount must not exceed its length, because
    /// Process_GroupAni indexes up to nCount - 1.
    /// </summary>
    public void SetActiveAni (Vector3[] vPos, int nCount)
    {
        nIndexAni = 0;
        nCountAniPos = nCount;
        vPosGroupAni = vPos;
        dtCtrtime_Ani = DateTime.Now;
        nAniStep = 0;
        bActiveGroupAni = true;
    }

    public void SetActiveImg(Vector3 _vSPos, Vector3 _vEPos)
    {
        vPos_SImg = _vSPos;
        vPos_EImg = _vEPos;
        dtCtrtime_Img = DateTime.Now;
        nImgStep = 0;
        bActiveImg = true;
    }

    /// <summary>
    /// Points are walked as consecutive pairs, so n points give n - 1 slides.
    /// </summary>
    public void SetActiveImg(Vector3[] vPos, int nCount)
    {
        nIndexImg = 0;
        nCountImgPos = nCount;
        vPosGroupImg = vPos;
        dtCtrtime_Img = DateTime.Now;
        nImgStep = 0;
        bActiveGroupImg = true;
    }

    /// <summary>
    /// Each point is shifted in the caller's own array, since a Vector3 element of an array is
    /// changed in place: (0, 0) becomes (50, -50). Passing the same array twice therefore shifts it
    /// by 100.
    /// </summary>
    public void SetActiveSpin (Vector3[] vPos, int nCount)
    {
        for (int i = 0; i < nCount; i++)
        {
            vPos[i].x += 50f;
            vPos[i].y -= 50f;
        }
        nIndexImg = 0;
        nCountImgPos = nCount;
        vPosGroupImg = vPos;
        dtCtrtime_Img = DateTime.Now;
        nImgStep = 0;
        bActiveSpin = true;
    }

    /// <summary>
    /// Step counters and indexes are left unchanged here; each Set method resets its own before
    /// use.
    /// </summary>
    public void SetUnActive ()
    {
        tGtrGuide.SetUnActieGAni();
        tGtrGuide.SetUnActieGImg();
        bActiveAni = false;
        bActiveGroupAni = false;
        bActiveImg = false;
        bActiveGroupImg = false;
        bActiveSpin = false;
    }

    /// <summary>
    /// Armed at t = 0, the hint first shows at about 2.1 s and then every 3.5 s, at 5.6 s, 9.1 s
    /// and so on, until SetUnActive.
    /// </summary>
    protected void Process_Ani ()
    {
        if (bActiveAni)
        {
            switch (nAniStep)
            {
                case 0:
                    if (G_Function.Instance.CheckTimeOver(dtCtrtime_Ani, 2100))
                    {
                        tGtrGuide.SetActiveGAni(vPos_Ani);
                        dtCtrtime_Ani = DateTime.Now;
                        nAniStep = 1;
                    }
                    break;
                case 1:
                    if (G_Function.Instance.CheckTimeOver(dtCtrtime_Ani, 3500))
                    {
                        tGtrGuide.SetActiveGAni(vPos_Ani);
                        dtCtrtime_Ani = DateTime.Now;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// After the 2100 ms wait, the next point plays only once GetEnableAni reports the previous
    /// animation has ended. After the last point it returns to step 0 and restarts the timer, so
    /// with three points the cycle is: pause, 0, 1, 2, pause.
    /// </summary>
    protected void Process_GroupAni()
    {
        if (bActiveGroupAni)
        {
            switch (nAniStep)
            {
                case 0:
                    if (G_Function.Instance.CheckTimeOver(dtCtrtime_Ani, 2100))
                    {
                        nAniStep = 1;
                    }
                    break;
                case 1:
                    if (!tGtrGuide.GetEnableAni())
                    {
                        if (nIndexAni >= nCountAniPos)
                        {
                            nIndexAni = 0;
                            dtCtrtime_Ani = DateTime.Now;
                            nAniStep = 0;
                        }
                        else
                        {
                            tGtrGuide.SetActiveGAni(vPosGroupAni[nIndexAni]);
                            nIndexAni++;
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Same timing as Process_Ani, but slides the image from vPos_SImg to vPos_EImg; the arguments
    /// 1000 and 1 go to GtrGuide unchanged.
    /// </summary>
    protected void Process_Img()
    {
        if (bActiveImg)
        {
            switch (nImgStep)
            {
                case 0:
                    if (G_Function.Instance.CheckTimeOver(dtCtrtime_Img, 2100))
                    {
                        tGtrGuide.SetActiveGImg(vPos_SImg, vPos_EImg, 1000, 1);
                        dtCtrtime_Img = DateTime.Now;
                        nImgStep = 1;
                    }
                    break;
                case 1:
                    if (G_Function.Instance.CheckTimeOver(dtCtrtime_Img, 3500))
                    {
                        tGtrGuide.SetActiveGImg(vPos_SImg, vPos_EImg, 1000, 1);
                        dtCtrtime_Img = DateTime.Now;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Every 700 ms the image slides from point i to point i + 1. The last index is nCountImgPos -
    /// 1 because each slide needs a next point. With four points the slides are 0 to 1, 1 to 2 and
    /// 2 to 3; then the index 3 meets the limit and the 2100 ms pause starts again. With one point
    /// no slide happens.
    /// </summary>
    protected void Process_GroupImg()
    {
        if (bActiveGroupImg)
        {
            switch(nImgStep)
            {
                case 0:
                    if (G_Function.Instance.CheckTimeOver(dtCtrtime_Img, 2100))
                    {
                        dtCtrtime_Img = DateTime.Now;
                        nIndexImg = 0;
                        nImgStep = 1;
                    }
                    break;
                case 1:
                    if (G_Function.Instance.CheckTimeOver(dtCtrtime_Img, 700))
                    {
                        if (nIndexImg >= nCountImgPos-1)
                        {
                            nIndexImg = 0;
                            dtCtrtime_Img = DateTime.Now;
                            nImgStep = 0;
                        }
                        else
                        {
                            tGtrGuide.SetActiveGImg(vPosGroupImg[nIndexImg], vPosGroupImg[nIndexImg + 1], 700, 1);
                            dtCtrtime_Img = DateTime.Now;
                            nIndexImg++;
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Like the animation chain, it moves on only after GetSpinGuide reports the previous spin has
    /// ended, and it uses the already offset points with a value of 10f.
    /// </summary>
    protected void Process_Spin()
    {
        if (bActiveSpin)
        {
            switch (nImgStep)
            {
                case 0:
                    if (G_Function.Instance.CheckTimeOver(dtCtrtime_Img, 2100))
                    {
                        nImgStep = 1;
                    }
                    break;
                case 1:
                    if (!tGtrGuide.GetSpinGuide())
                    {
                        if (nIndexImg >= nCountImgPos)
                        {
                            nIndexImg = 0;
                            dtCtrtime_Img = DateTime.Now;
                            nImgStep = 0;
                        }
                        else
                        {
                            tGtrGuide.SetActiveGSpin(vPosGroupImg[nIndexImg], 10f);
                            nIndexImg++;
                        }
                    }
                    break;
            }
        }
    }

	// Update is called once per frame
	void Update () 
    {
        // tGtrGuide.Process runs last, after every mode has had its chance to start a hint in this
        // frame.
        Process_Ani();
        Process_GroupAni();

        Process_Img();
        Process_GroupImg();

        Process_Spin();
        tGtrGuide.Process();
	}
}
