using UnityEngine;

public class ClickPayBT : MonoBehaviour
{
    /// <summary>
    /// The coin amount for this button, set per button. It is credited only when the store reports
    /// the purchase.
    /// </summary>
    public int nAddCoin;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseUp()
    {
        // Every amount buys the same store product.
        IAP_Manager.Instance.BuyCoin(nAddCoin);
    }
}
