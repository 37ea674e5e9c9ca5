/*
 * Builds the home room's object tree under one scene object that is switched off first, fills the
 * scripts' fields with the objects and components they point at, and only then switches the tree
 * on. Every object below stays inactive in the hierarchy until that last step, so no script's
 * Awake or OnEnable runs before its fields are set, and activation then wakes them all. The room
 * buttons and the root script are kept in fields, so a caller can tap a button and read the coin
 * text afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

// The home room (scene 1) as the scene would hold it: its objects made in code and wired before
// they wake, as the engine loads a scene.
public class HomeScene
{
    /// <summary>
    /// Index order matters: button i is named from entry i and given the play type cast from i, so
    /// entry 2 (diaper) gets play type value 2.
    /// </summary>
    public static readonly string[] strRooms = { "food", "bath", "diaper", "sleep", "dress" };

    public ProcessRoot scRoot;
    public GameObject[] goButtons = new GameObject[5];
    public GameObject goHospital;
    public GameObject goPopup, goView, goYes, goNo, goBuy, goPayment;

    public static GameObject Make(string name, GameObject parent, params System.Type[] types)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        foreach (var t in types) go.AddComponent(t);
        return go;
    }

    public HomeScene()
    {
        var goScene = new GameObject("Scene1");
        // Switched off before any child exists, so the components added below wait to wake instead
        // of waking as they are added.
        goScene.SetActive(false);
        Make("SaveFileLoad", goScene, typeof(SaveFileLoad));
        Make("BabyState", goScene, typeof(CtrBabyState));
        var goRoot = Make("Root", goScene, typeof(AudioSource));
        scRoot = goRoot.AddComponent<ProcessRoot>();
        scRoot.Audio_BGM = goRoot.GetComponent<AudioSource>();
        for (int i = 0; i < 5; i++)
        {
            goButtons[i] = Make("BT_" + strRooms[i], goRoot, typeof(Image), typeof(BoxCollider2D), typeof(Button), typeof(ClickPlayButton));
            goButtons[i].GetComponent<ClickPlayButton>().eType = (G_Signal_Data.PLAY_TYPE)i;
            scRoot.btBabyState[i] = goButtons[i].GetComponent<Button>();
        }
        scRoot.txCoin = Make("Coin", goRoot, typeof(Text)).GetComponent<Text>();
        scRoot.scFadeInOut = Make("Fade", goRoot, typeof(SpriteRenderer), typeof(FadeInOutCtr)).GetComponent<FadeInOutCtr>();
        goHospital = Make("BT_Hospital", goRoot, typeof(Image), typeof(BoxCollider2D), typeof(ClickHospital));
        scRoot.cvs_GoHospital = Make("Canvas_GoHospital", goScene, typeof(Canvas)).GetComponent<Canvas>();

        goPopup = Make("HospitalPopUp", goScene);
        goView = Make("View", goPopup);
        goYes = Make("Yes", goView, typeof(BoxCollider2D), typeof(ClickPopup_Yes));
        goNo = Make("No", goView, typeof(BoxCollider2D), typeof(ClickPopup_No));
        goBuy = Make("Buy", goPopup);
        goPayment = Make("Payment", goPopup, typeof(Image));
        var scPayment = goPayment.AddComponent<ProcessPayment>();
        scPayment.goPayment = goPayment;
        scPayment.ImgPaymentBack = goPayment.GetComponent<Image>();
        var scYes = goYes.GetComponent<ClickPopup_Yes>();
        scYes.goPopup = goPopup; scYes.goView = goView; scYes.goBuy = goBuy;
        goNo.GetComponent<ClickPopup_No>().goPopup = goPopup;
        var scPopup = goPopup.AddComponent<CtrHospitalPopUp>();
        scPopup.goView = goView; scPopup.goBuy = goBuy; scPopup.goPayment = goPayment;
        scRoot.goHospitalPopUp = goPopup;

        // Wakes the components in the order they were added, object by object down the tree.
        goScene.SetActive(true);
    }
}
