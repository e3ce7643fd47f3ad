/*
 * Ramp obstacle. On activation it takes one pooled coin per CoinPos and places it under CoinParent
 * at that local position in the ramp's lane. On deactivation it releases those coins, and the
 * first Player trigger makes the car jump once per activation.
 */
using UnityEngine;

public class JumpRoad : Obstacle 
{
	public Transform CoinParent;
	public Transform[] CoinPos;

	[HideInInspector]
	public Coin[] MyCoins;

	private bool ShowedEOI = false;


	public override void Activate (int lineNumber, float z, LineManager linemanager)
	{

		ShowedEOI = false;
		// Re-arms the jump for this activation. This is set before base.Activate runs.
		CanJump = true;
		base.Activate (lineNumber, z, linemanager);
		// The array is rebuilt on each activation. A slot stays null whenever the coin pool has no
		// free coin, which is why Deactive checks each entry.
		MyCoins = new Coin[CoinPos.Length];
		for (int i = 0; i < CoinPos.Length; i++)
		{
			EnvironmentObject _coin = EnvironmentAdmin.Instance.CoinDetail.Maker.Pool.GetFreeRandom ();
			if(_coin != null)
			{
				MyCoins [i] = _coin.GetComponent<Coin> ();
				MyCoins [i].JumpCoinActive (CoinParent,CoinPos [i].localPosition, CurrentLineNumber);
			}
		}
	}

	public override void Deactive ()
	{
		base.Deactive ();

		for (int i = 0; i < MyCoins.Length; i++)
		{
			if(MyCoins[i] != null)
			{
				MyCoins [i].Deactive ();
			}
		}
	}

	private bool CanJump = true;
	void OnTriggerEnter (Collider c)
	{
		if(CanJump && c.tag == "Player")
		{
			c.GetComponent<CarControler> ().Jump ();
			CanJump = false;
		}
	}
}
