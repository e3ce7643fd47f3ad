/*
 * A roadside beggar that the player pays simply by driving into it. Activate resets the paid flag,
 * re-enables the collider and takes the fee from NecessaryInfo. The first player contact disables
 * the collider, shows the coin, notifies the quest system, plays one of two voices and deducts the
 * fee.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// کلاس مربوط به رفتار یک گدا
/// </summary>
public class Beggar : EnvironmentObject 
{
    #region variables
    /// <summary>
    /// Stored through PlayerData, so the value persists between sessions; it defaults to 0.
    /// </summary>
    public int LastGedaVoiceNumber
    {
        get
        {

            return PlayerData.GetInt("LastGedaVoiceNumber", 0);
        }

        set
        {
            PlayerData.SetInt("LastGedaVoiceNumber", value);
        }
    }


    public int Coin;

    public Collider MyCollider;

    public CoinBeggar MyCoin;


	public AudioManager.AudioPart[] Voices;

    private bool playerPaid = false;
	
	private bool ShowedEOI = false;
    #endregion variables

	public override void Activate(int lineNumber,float z, LineManager linemanager)
	{
        ShowedEOI = false;
        playerPaid = false;
        MyCollider.enabled = true;
        base.Activate(lineNumber,z,linemanager);
        // The fee is read after base.Activate on every activation, so changes to BeggarCoin apply
        // to the next beggar.
        Coin = NecessaryInfo.Instance.BeggarCoin;

        MyCoin.MyGameObject.SetActive(false);
    }

    #region behavior

    /// <summary>
    /// نحوه برخورد با گدا
    /// </summary>
    public override void Interact()
    {
        playerPaid = true;
        MyCoin.MyGameObject.SetActive(true);
        QuestManager.Instance.PayTheBegger();
        // Each voice has an even chance: either the beggar's first clip or the driver's own line.
        if (Random.value < 0.5f)
        {
            AudioManager.Instance.Play(Voices[0], false);
        }
        else
        {
            DriverVoices.Instance.Play(DriverVoices.DriverDiloges.Geda);
        }
        // The balance never goes negative. Example: a fee of 10 with a balance of 7 sets the
        // balance to 0 instead of -3.
        if (((int)MainManager.Instance.Coin - Coin) >= 0)
        {
            MainManager.Instance.Coin -= ((ObscuredInt)Coin);
        }
        else
        {
            MainManager.Instance.Coin = 0;
        }
    }

    /// <summary>
    /// شناسایی ماشین بازیکن
    /// </summary>
    /// <param name="c"></param>
    private void OnTriggerEnter(Collider c)
    {
        // Together with disabling the collider, this ensures the player pays only once per
        // activation.
        if (playerPaid)
        {
            return;
        }

        if (c.tag == "Player")
        {
            MyCollider.enabled = false;
            Interact();
        }
    }
    #endregion behavior
}
