/*
 * Plays CoinRikhtan on request, or the CoinUp source at index n, which must be within the array.
 */
using UnityEngine;

public class CoinVoice : MonoBehaviour {

    public AudioSource CoinRikhtan;
    public AudioSource[] CoinUp;

    public void PlayCoinUp(int n)
    {
        CoinUp[n].Play();
    }

    public void PlayRikhtan()
    {
        CoinRikhtan.Play();
    }

}
