/*
 * Wears down the current match car's stats held in CoreManager.Instance.MatchDetails.Car. Each
 * method subtracts a wear amount, which is usually multiplied by the Ratio of the repair man
 * picked by DataBase.Instance.CurrentRepairMan. It then clamps the stat at zero rather than
 * letting it go negative. Callers decide when wear happens, and the class keeps no state beyond
 * the tunable per-call amounts.
 */
using UnityEngine;

public class Consumer : MonoBehaviour
{
	public CarControler MyCar;
	/// <summary>
	/// These are per-call wear amounts, each multiplied by the current repair man's Ratio before
	/// subtraction, so a Ratio below 1 softens wear and a Ratio above 1 worsens it.
	/// </summary>
	public float OilReduceValue = 0.1f;
	public float PileReduceValue = 2;
	public float TireReduceValue = 0.01f;
	public float BreakePadReduceValue = 0.02f;
	public float HealthReduceValue = 2;
	/// <summary>
	/// Example: OilValue 0.05, OilReduceValue 0.1 and Ratio 1 give 0.05 - 0.1 &lt; 0, so OilValue
	/// becomes 0 rather than -0.05.
	/// </summary>
	public void UseOil ()
	{
		if (CoreManager.Instance.MatchDetails.Car.OilValue - OilReduceValue * DataBase.Instance.MyRepairMans [DataBase.Instance.CurrentRepairMan].Ratio >= 0) {
			CoreManager.Instance.MatchDetails.Car.OilValue -= OilReduceValue * DataBase.Instance.MyRepairMans [DataBase.Instance.CurrentRepairMan].Ratio;
		} else {
			CoreManager.Instance.MatchDetails.Car.OilValue = 0;
		}
	}

	public void UseBreakePad ()
	{
		if (CoreManager.Instance.MatchDetails.Car.BreakePadValue - BreakePadReduceValue * DataBase.Instance.MyRepairMans [DataBase.Instance.CurrentRepairMan].Ratio >= 0) {
			CoreManager.Instance.MatchDetails.Car.BreakePadValue -= BreakePadReduceValue * DataBase.Instance.MyRepairMans [DataBase.Instance.CurrentRepairMan].Ratio;
		} else {
			CoreManager.Instance.MatchDetails.Car.BreakePadValue = 0;
		}

	}

	/// <summary>
	/// Wear scales with the given distance: meter 1 with Ratio 1 removes 0.2, because the 0.2
	/// factor is applied before the Ratio.
	/// </summary>
	public void UseBreakePad (float meter)
	{
        float meter2 = meter * 0.2f;
        if (CoreManager.Instance.MatchDetails.Car.BreakePadValue - meter2 * DataBase.Instance.MyRepairMans[DataBase.Instance.CurrentRepairMan].Ratio >= 0)
        {
            CoreManager.Instance.MatchDetails.Car.BreakePadValue -= meter2 * DataBase.Instance.MyRepairMans[DataBase.Instance.CurrentRepairMan].Ratio;
        }
        else
        {
            CoreManager.Instance.MatchDetails.Car.BreakePadValue = 0;
        }
    }

	public void UseTire ()
	{
		if (CoreManager.Instance.MatchDetails.Car.TireValue - TireReduceValue * DataBase.Instance.MyRepairMans [DataBase.Instance.CurrentRepairMan].Ratio >= 0) {
			CoreManager.Instance.MatchDetails.Car.TireValue -= TireReduceValue * DataBase.Instance.MyRepairMans [DataBase.Instance.CurrentRepairMan].Ratio;
		} else {
			CoreManager.Instance.MatchDetails.Car.TireValue = 0;
		}

	}

    /// <summary>
    /// Takes the raw wear amount c instead of TireReduceValue, and still scales it by Ratio and
    /// clamps at zero.
    /// </summary>
    public void UseTire(float c)
    {
        if (CoreManager.Instance.MatchDetails.Car.TireValue - c * DataBase.Instance.MyRepairMans[DataBase.Instance.CurrentRepairMan].Ratio >= 0)
        {
            CoreManager.Instance.MatchDetails.Car.TireValue -= c * DataBase.Instance.MyRepairMans[DataBase.Instance.CurrentRepairMan].Ratio;
        }
        else
        {
            CoreManager.Instance.MatchDetails.Car.TireValue = 0;
        }

    }

    public void UsePile()
	{
		if(CoreManager.Instance.MatchDetails.Car.PileValue - PileReduceValue * DataBase.Instance.MyRepairMans [DataBase.Instance.CurrentRepairMan].Ratio >= 0)
		{
            CoreManager.Instance.MatchDetails.Car.PileValue -= PileReduceValue * DataBase.Instance.MyRepairMans [DataBase.Instance.CurrentRepairMan].Ratio;
		}
		else
		{
            CoreManager.Instance.MatchDetails.Car.PileValue = 0;
		}
	}

	public void DamageHealth()
	{
		if(CoreManager.Instance.MatchDetails.Car.Health - HealthReduceValue * DataBase.Instance.MyRepairMans [DataBase.Instance.CurrentRepairMan].Ratio >= 0)
		{
            CoreManager.Instance.MatchDetails.Car.Health -= HealthReduceValue * DataBase.Instance.MyRepairMans [DataBase.Instance.CurrentRepairMan].Ratio;
		}
		else
		{
            CoreManager.Instance.MatchDetails.Car.Health = 0;
		}
	}

    /// <summary>
    /// Unlike the other methods, s is subtracted as given with no repair man Ratio, so only the
    /// zero clamp applies.
    /// </summary>
    public void DamageHealth(float s)
    {
        if (CoreManager.Instance.MatchDetails.Car.Health - s >= 0)
        {
            CoreManager.Instance.MatchDetails.Car.Health -= s;
        }
        else
        {
            CoreManager.Instance.MatchDetails.Car.Health = 0;
        }
    }
}
