/*
 * Forwards EndAnimation calls to Deactive on the linked ShipmentCoinPack.
 */
using UnityEngine;

public class CoinPackAnimator : MonoBehaviour
{

    public ShipmentCoinPack MyCoinPack;


    public void EndAnimation()
    {
        MyCoinPack.Deactive();
    }

}
