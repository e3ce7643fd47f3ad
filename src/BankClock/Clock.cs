/*
 * A countdown clock face: ShowTime writes the seconds left as hours:minutes:seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BankClock
{
    public class Clock : MonoBehaviour
    {
        public GameObject MyGameObject;
        public Text TimeText;

        public void ShowTime(int seconds)
        {
            TimeText.text = MathHelper.GetTimeString(seconds);
        }
    }
}
