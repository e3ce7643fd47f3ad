/*
 * The phone's number pad: digit keys build the number shown on the screen, the delete key removes
 * the last digit, and the call key raises OnDial with the number. Listeners decide what a number
 * means (a friend's 0934 number, a gift code).
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SytaVel
{
    public class Phone : MonoBehaviour
    {
        public GameObject MyGameObject;
        public Text NumberText;

        public event Action<string> OnDial;

        string _number = string.Empty;

        public void Activate()
        {
            _number = string.Empty;
            NumberText.text = _number;
            MyGameObject.SetActive(true);
        }

        public void Deactivate()
        {
            MyGameObject.SetActive(false);
        }

        public void OnNumberClick(int digit)
        {
            _number += digit.ToString();
            NumberText.text = _number;
        }

        public void OnDeleteClick()
        {
            if (_number.Length > 0)
            {
                _number = _number.Substring(0, _number.Length - 1);
                NumberText.text = _number;
            }
        }

        public void OnDialClick()
        {
            if (_number.Length > 0 && OnDial != null)
                OnDial(_number);
        }
    }
}
