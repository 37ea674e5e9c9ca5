/*
 * Plays a short firework show and then removes itself. Update spawns an animated firework at the
 * next of ten fixed positions every 300 ms, so the tenth appears about 3 seconds in. One second
 * after that, the whole object is destroyed together with the fireworks parented under it.
 */
using UnityEngine;
using System;

public class CtrFireworkEffect : MonoBehaviour
{
    protected Vector3[] vPosFire;

    protected DateTime dtCtrTime;
    protected int nFireIndex;
    protected int nStep;
    // Use this for initialization
    void Start()
    {
        // Ten positions, matching the count at which Update stops spawning.
        vPosFire = new Vector3[10];
        vPosFire[0] = new Vector3(-150, -130);
        vPosFire[1] = new Vector3(200, -80);
        vPosFire[2] = new Vector3(50, 50);
        vPosFire[3] = new Vector3(150, -90);
        vPosFire[4] = new Vector3(200, 100);
        vPosFire[5] = new Vector3(150, -60);
        vPosFire[6] = new Vector3(-90, -110);
        vPosFire[7] = new Vector3(180, 120);
        vPosFire[8] = new Vector3(-180, 50);
        vPosFire[9] = new Vector3(-30, -90);

        dtCtrTime = DateTime.Now;
        nFireIndex = 0;
        nStep = 0;
    }

    /// <summary>
    /// Builds a sprite showing the first frame, puts it on the Effect_Or_Action sorting layer and
    /// starts the effect_firework state on the loaded controller; nIndex must be 0 to 9.
    /// </summary>
    protected void MakeFireEffect( int nIndex)
    {
        GameObject goFire = new GameObject("Fire");
        goFire.AddComponent<SpriteRenderer>();
        goFire.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("7_lotto/effect_firework/effect_firework_0001");
        goFire.GetComponent<SpriteRenderer>().sortingLayerName = "Effect_Or_Action";
        goFire.AddComponent<Animator>();
        goFire.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("7_lotto/effect_firework/effect_firework");
        // Parenting ties each firework's lifetime to the destruction of this object.
        goFire.transform.parent = this.gameObject.transform;
        goFire.transform.position = vPosFire[nIndex];
        goFire.GetComponent<Animator>().Play("effect_firework");
    }

    // Update is called once per frame
    void Update()
    {
        switch (nStep)
        {
            case 0:
                if ((DateTime.Now - dtCtrTime).TotalMilliseconds >= 300)
                {
                    MakeFireEffect(nFireIndex);
                    // The timer resets after each spawn, so the 300 ms spacing is measured between
                    // fireworks, not from the start.
                    dtCtrTime = DateTime.Now;
                    nFireIndex++;
                    if (nFireIndex >= 10)
                    {
                        nStep = 1;
                    }
                }
                break;
            case 1:
                if ((DateTime.Now - dtCtrTime).TotalMilliseconds >= 1000)
                {
                    DestroyObject(this.gameObject);
                }
                break;
        }
    }
}
