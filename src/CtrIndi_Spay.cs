/*
 * Turns this object into a spray bottle that follows the mouse. While the mouse button is held on
 * it, the bottle shows an animated gas cloud tagged "SpayGas" that bacteria react to. Start builds
 * the bottle image, its collider and a hidden gas child. OnMouseDown shows and plays the gas,
 * OnMouseUp hides it, and Update keeps the bottle 150 units below the cursor.
 */
using UnityEngine;
using UnityEngine.UI;

public class CtrIndi_Spay : MonoBehaviour {

    protected GameObject goSpayGas;
    protected Animator AniSpayGas;

	// Use this for initialization
	void Start () {
        gameObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("8_hospital/indigestion_spay");
        gameObject.AddComponent<RectTransform>();
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(211, 396);
        // The box collider is what lets OnMouseDown and OnMouseUp fire on this object.
        gameObject.AddComponent<BoxCollider2D>();
        gameObject.GetComponent<BoxCollider2D>().size = new Vector2(200, 396);

        // _spayGas
        goSpayGas = new GameObject("SpayGas");
        goSpayGas.AddComponent<SpriteRenderer>();
        CircleCollider2D col = goSpayGas.AddComponent<CircleCollider2D>();
        col.radius = 50.0f;
        col.offset = new Vector2(-30.0f, 0.0f);
        col.isTrigger = true;
        // The Rigidbody2D lets the gas trigger collider raise trigger events; zero gravity and
        // frozen position and rotation keep physics from moving it, so it only moves with its
        // parent.
        goSpayGas.AddComponent<Rigidbody2D>();
        goSpayGas.GetComponent<Rigidbody2D>().angularDrag = 0.0f;
        goSpayGas.GetComponent<Rigidbody2D>().gravityScale = 0.0f;
        goSpayGas.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
        goSpayGas.tag = "SpayGas";
        goSpayGas.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("8_hospital/indigestion_spay_0001");
        goSpayGas.GetComponent<SpriteRenderer>().sortingLayerName = "Effect_Or_Action";
        goSpayGas.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.8f);
        goSpayGas.transform.parent = this.transform;
        goSpayGas.transform.position = new Vector3(-160, 150);
        AniSpayGas = goSpayGas.AddComponent<Animator>();
        AniSpayGas.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("8_hospital/Ani_SpayGas");
        // The gas stays hidden until the mouse is pressed, so it has no contacts until then.
        AniSpayGas.gameObject.active = false;
	}

    void OnMouseDown()
    {
        if (false == AniSpayGas.gameObject.active)
        {
            AniSpayGas.gameObject.active = true;
            AniSpayGas.Play("Ani_SpayGas");
        }
    }

    void OnMouseUp()
    {
        if (true == AniSpayGas.gameObject.active)
        {
            AniSpayGas.gameObject.active = false;
        }
    }

	// Update is called once per frame
	void Update () {
        Vector3 vP = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        vP.z = 0;
        vP.y -= 150;
        this.transform.position = vP;
	}
}
