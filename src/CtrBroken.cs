/*
 * Runs the broken-bone puzzle: it fades in a background and three shuffled bone pieces, waits
 * until all three are dropped on their targets, plays a firework, then fades out and destroys
 * itself. Pieces and targets are built as children in Start, and Update steps through a numbered
 * state machine driven by DateTime timers. Progress is read from
 * G_Signal_Hospital.nBoneSucessCount, which each CtrBonePice raises on a successful drop.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CtrBroken : MonoBehaviour {

	protected GameObject goFireEffect;

	protected int nStep;
	protected DateTime dtCtrTime;

	protected GameObject[] goBonePice = new GameObject[(int)BONE_PICE.COUNT];
	protected GameObject[] goBoneTarget = new GameObject[(int)BONE_PICE.COUNT];

	protected enum BONE_PICE{
		COUNT = 3,
	};

	void Start () {			
		gameObject.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("8_hospital/broken_bg_0001");
		gameObject.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
		MakeBonePice ();
		dtCtrTime = System.DateTime.Now;
		nStep = 0;
	}

	protected void MakeBonePice(){
		int nTotalPice = (int)BONE_PICE.COUNT;
		// nPmpos holds the slots not yet used; each piece takes a random one and the rest shift
		// left. Example: nRandom 1 gives slot 1 and {0,2,2}; then nRandom 0 gives slot 0 and
		// {2,2,2}; the last piece gets slot 2.
		int[] nPmpos = new int[(int)BONE_PICE.COUNT]{ 0, 1, 2 };
		Vector3[] vStdPos = new Vector3[(int)BONE_PICE.COUNT];
		vStdPos [0] = new Vector3 (-200f, -150f,0f);
		vStdPos [1] = new Vector3 (0f, -150f,0f);
		vStdPos [2] = new Vector3 (200f, -150f,0f);
		Vector3[] vTargetPos = new Vector3[(int)BONE_PICE.COUNT];
		vTargetPos [0] = new Vector3 (-135f, 75f, 0f);
		vTargetPos [1] = new Vector3 (4f, 75f, 0f);
		vTargetPos [2] = new Vector3 (135f, 75f, 0f);

		// The integer Range overload excludes its upper bound, so nBoneType is 0 here and the
		// image prefix ends in bone_0001.
		int nBoneType = UnityEngine.Random.Range (0, 1);
		string strImageName = "8_hospital/bone_000" + (nBoneType + 1).ToString ();

		if (nBoneType == 0) {
			for (int i = 0; i < (int)BONE_PICE.COUNT; i++) {			
				goBonePice [i] = new GameObject ("BonePice");
				goBonePice [i].AddComponent<CtrBonePice> ();
				goBonePice [i].AddComponent<Image> ();
				goBonePice [i].AddComponent<RectTransform> ();
				goBonePice [i].AddComponent<CircleCollider2D> ();
				// A Rigidbody2D lets the trigger colliders raise OnTriggerEnter2D. Zero gravity
				// and FreezeAll keep physics from moving the piece, so only the mouse code
				// positions it.
				goBonePice [i].AddComponent<Rigidbody2D> ();
				goBonePice [i].transform.parent = transform;
				goBonePice [i].GetComponent<CtrBonePice> ().nIndex = i;
				goBonePice [i].GetComponent<Image> ().color = new Color (1, 1, 1, 0f);
				goBonePice [i].GetComponent<RectTransform> ().localScale = new Vector3 (0.8f, 0.8f, 1f);

				int nRandom = UnityEngine.Random.Range (0, nTotalPice);		
				goBonePice [i].GetComponent<RectTransform> ().position = vStdPos [nPmpos [nRandom]];
				for (int j = nRandom; j < (int)BONE_PICE.COUNT - 1; j++) {
					nPmpos [j] = nPmpos [j + 1];
				}
				nTotalPice--;
				goBonePice [i].tag = "Bone";
				goBonePice [i].GetComponent<CircleCollider2D> ().isTrigger = true;
				goBonePice [i].GetComponent<Rigidbody2D> ().angularDrag = 0;
				goBonePice [i].GetComponent<Rigidbody2D> ().gravityScale = 0;
				goBonePice [i].GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezeAll;
				goBonePice [i].GetComponent<CircleCollider2D> ().radius = 70;
			}
			goBonePice [0].GetComponent<Image> ().sprite = Resources.Load<Sprite> ( strImageName + "a" );
			goBonePice [0].GetComponent<RectTransform> ().sizeDelta = new Vector2 (204f, 184f);

			goBonePice [1].GetComponent<Image> ().sprite = Resources.Load<Sprite> (strImageName + "b");
			goBonePice [1].GetComponent<RectTransform> ().sizeDelta = new Vector2 (197f, 84f);

			goBonePice [2].GetComponent<Image> ().sprite = Resources.Load<Sprite> (strImageName + "c");
			goBonePice [2].GetComponent<RectTransform> ().sizeDelta = new Vector2 (195f, 184f);

			for (int i = 0; i < (int)BONE_PICE.COUNT; i++) {			
				goBoneTarget [i] = new GameObject ("BoneTarget");
				goBoneTarget [i].AddComponent<CtrBoneTargetPos> ();
				goBoneTarget [i].AddComponent<Image> ();
				goBoneTarget [i].AddComponent<RectTransform> ();
				goBoneTarget [i].AddComponent<BoxCollider2D> ();
				goBoneTarget [i].transform.parent = transform;
				goBoneTarget [i].GetComponent<CtrBoneTargetPos> ().nIndex = i;
				goBoneTarget [i].GetComponent<Image> ().color = new Color (1, 1, 1, 0f);
				goBoneTarget [i].GetComponent<RectTransform> ().position = vTargetPos [i];			
				// The tiny 4 by 4 box means a piece registers only when its 70-radius circle
				// reaches the target's centre.
				goBoneTarget [i].GetComponent<BoxCollider2D> ().size = new Vector2 (4f, 4f);
			}
			goBoneTarget [0].GetComponent<Image> ().sprite = Resources.Load<Sprite> ( strImageName + "a" );
			goBoneTarget [0].GetComponent<RectTransform> ().sizeDelta = new Vector2 (204f, 184f);

			goBoneTarget [1].GetComponent<Image> ().sprite = Resources.Load<Sprite> (strImageName + "b");
			goBoneTarget [1].GetComponent<RectTransform> ().sizeDelta = new Vector2 (197f, 84f);

			goBoneTarget [2].GetComponent<Image> ().sprite = Resources.Load<Sprite> (strImageName + "c");
			goBoneTarget [2].GetComponent<RectTransform> ().sizeDelta = new Vector2 (195f, 184f);
		}
	}

	void Update () {
		switch (nStep) {
		case 0:
			{
				// Fades background and pieces in over 700 ms. The step advances only when ScaleObj
				// returns exactly 1. Targets stay transparent until CtrBoneTargetPos highlights
				// them.
				float fAlpha = G_Function.Instance.ScaleObj (dtCtrTime, 0f, 1f, 700);
				gameObject.GetComponent<Image> ().color = new Color (1f, 1f, 1f, fAlpha);
				for (int i = 0; i < (int)BONE_PICE.COUNT; i++) {
					goBonePice [i].GetComponent<Image> ().color = new Color (1f, 1f, 1f, fAlpha);
				}
				if (fAlpha == 1f) {
					nStep = 1;
				}
			}
			break;
		case 1:
			{
				// Compared against COUNT, so all three pieces must be placed before the
				// celebration starts.
				if (G_Signal_Hospital.Instance.nBoneSucessCount >= (int)BONE_PICE.COUNT) {				
					dtCtrTime = System.DateTime.Now;
					nStep = 2;
				}
			}
			break;
		case 2:
			{
				if (G_Function.Instance.CheckTimeOver (dtCtrTime, 1000)) {			
					goFireEffect = new GameObject ("FireEffect");
					goFireEffect.AddComponent<CtrFireworkEffect> ();
					goFireEffect.transform.parent = transform;
					nStep = 3;
				}
			}
			break;
		case 3:
			{
				// Unity's null check is true once the firework object has been destroyed, so this
				// waits for the effect to end.
				if (goFireEffect == null) {
					dtCtrTime = System.DateTime.Now;
					nStep = 4;
				}
			}
			break;
		case 4:
			{
				if (G_Function.Instance.CheckTimeOver (dtCtrTime, 700)) {			
					dtCtrTime = System.DateTime.Now;
					nStep = 5;
				}
			}
			break;
		case 5:
			{
				// Same fade run backwards. Reaching exactly 0 destroys the whole puzzle with its
				// children.
				float fAlpha = G_Function.Instance.ScaleObj (dtCtrTime, 1f,  0f, 700);
				gameObject.GetComponent<Image> ().color = new Color (1f, 1f, 1f, fAlpha);
				for (int i = 0; i < (int)BONE_PICE.COUNT; i++) {
					goBonePice [i].GetComponent<Image> ().color = new Color (1f, 1f, 1f, fAlpha);
				}
				if (fAlpha == 0f) {
					Destroy( gameObject );
				}
			}
			break;
		}
	}
}
