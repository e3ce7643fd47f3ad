/*
 * Builds a row of digit widgets, one per digit of MaxNumber, that step MyNumber up or down by a
 * power of ten inside [MinNumber, MaxNumber]. Init recreates the widgets and subscribes to their
 * OnAddValue event, and the handler applies a step only when the result stays in range.
 * RefreshNumbers then pushes each digit back to its widget, along with whether its up or down step
 * is still allowed.
 */
using UnityEngine;

public class ChooneNumbersSystem : MonoBehaviour {

    public RectTransform MyRectTrensform;

    public NumberScript Prefab;

    public NumberScript[] Numbers;


    public int MyNumber;

    public int MaxNumber;
    public int MinNumber;

    public float MinX;

	void Start () {
        Init(MinNumber, MaxNumber, MyNumber);
	}

   public int Length(int number)
    {
        // Counts the decimal digits of the absolute value: 0 and 9 give 1, and 250 gives 3.
        number = Mathf.Abs(number);

        int Counter = 1;
        while ((number = number / 10) >= 1)
        {
            Counter++;
        }
        return Counter;
    }

    public void Init(int Min,int Max,int Defult)
    {
        // Old widgets are unsubscribed and destroyed, so repeated Init calls leave no stale rows
        // or double handlers.
        if (Numbers != null)
        {
            foreach (NumberScript n in Numbers)
            {
                if (n != null)
                {
                    n.OnAddValue -= ChooneNumbersSystem_OnAddValue;
                    Destroy(n.gameObject);
                }
            }
        }

        // Widget i steps by 10^i, so index 0 is the units digit.
        Numbers = new NumberScript[Length(Max)];

        float Counter = MinX;

        MinNumber = Min;
        MaxNumber = Max;
        MyNumber = Defult;

        for (int i = 0; i < Length(Max); i++)
        {
            Numbers[i] = Instantiate(Prefab);

            if (i*10==0)
            {
                Numbers[i].AddValue = 1;
            }
            else
            {
               
                Numbers[i].AddValue = Mathf.FloorToInt(Mathf.Pow(10, i));
            }
       
            Numbers[i].OnAddValue += ChooneNumbersSystem_OnAddValue;


            Numbers[i].MyRect.parent = MyRectTrensform;


            Vector2 vc = Numbers[i].MyRect.anchoredPosition;
            // Centres the row. With 3 widgets and MinX 20, All is 160 and the x positions are 160,
            // 40 and -80, which puts the units digit rightmost.
            float All = (100 * Numbers.Length + Counter) / 2f;
            vc.x = All - (i * (100 + Counter));
            vc.y = -34;
            Numbers[i].MyRect.anchoredPosition = vc;
            Numbers[i].MyRect.localScale = new Vector3(1, 1, 1);
        }

        RefreshNumbers();
    }

    private void ChooneNumbersSystem_OnAddValue(int obj)
    {
        // A step that would leave the range is ignored, for example 245 + 10 with MaxNumber 250;
        // the widgets are refreshed either way.
        if (MyNumber + obj <= MaxNumber && MyNumber + obj >= MinNumber)
        {
            MyNumber += obj;
        }
        RefreshNumbers();

    }

    public void RefreshNumbers()
    {
        int[] numbersInt = new int[Numbers.Length];

        int[] Min = new int[Numbers.Length];

        for (int i = 1; i <= Numbers.Length; i++)
        {
            Min[i-1] = MinNumber % (Mathf.RoundToInt(Mathf.Pow(10, i)));
            Min[i-1] = Mathf.FloorToInt(Min[i-1] / (Mathf.Pow(10, i) / 10));
        }

        for (int i = 1; i <= Numbers.Length; i++)
        {
            // Digit i-1 is (MyNumber mod 10^i) / 10^(i-1); for 245 and i = 2, 45 / 10 floors to 4.
            numbersInt[i - 1] = MyNumber % (Mathf.RoundToInt(Mathf.Pow(10, i)));
            numbersInt[i - 1] = Mathf.FloorToInt(numbersInt[i - 1] / (Mathf.Pow(10, i) / 10));

            // The up test runs first, so a widget blocked in both directions is shown as
            // UpDeactive.
            if(MyNumber + Numbers[i-1].AddValue>MaxNumber)
            {
               Numbers[i - 1].DeactiveMode(numbersInt[i - 1], NumberScript.ActiveState.UpDeactive);
                continue;
            }
            else if (MyNumber - Numbers[i - 1].AddValue < MinNumber)
            {
                Numbers[i - 1].DeactiveMode(numbersInt[i - 1], NumberScript.ActiveState.DownDeactive);
                continue;
            }

            Numbers[i - 1].DeactiveMode(numbersInt[i - 1], NumberScript.ActiveState.Active);


        }
    }


}
