/*
 * Places a coin pack and shows its coin groups by tier, using the inherited MyTransform and
 * MyGameObject. Active moves the pack and picks which of the red, yellow and green groups are
 * visible; Deactive hides the whole pack.
 */
using UnityEngine;

public class ShipmentCoinPack : EnvironmentObject
{

        public GameObject[] Green;
        public GameObject[] Yellow;
        public GameObject[] Red;

        public override void Interact()
        {
        }

        /// <summary>
        /// Every group is hidden first, so a reused pack keeps nothing from its last activation. n
        /// counts tiers from red upward: 3 shows red, yellow and green, 2 shows red and yellow, 1
        /// shows only red. 0 or any other value leaves all groups hidden.
        /// </summary>
        public void Active(Vector3 pos, int n = 3)
        {
                MyTransform.position = pos;
                for (int i = 0; i < Red.Length; i++) {
                        Red[i].SetActive(false);
                }
                for (int i = 0; i < Yellow.Length; i++) {
                        Yellow[i].SetActive(false);
                }
                for (int i = 0; i < Green.Length; i++) {
                        Green[i].SetActive(false);
                }

                switch (n) {
                case 3:
                        for (int i = 0; i < Red.Length; i++) {
                                Red[i].SetActive(true);
                        }
                        for (int i = 0; i < Yellow.Length; i++) {
                                Yellow[i].SetActive(true);
                        }
                        for (int i = 0; i < Green.Length; i++) {
                                Green[i].SetActive(true);
                        }
                        break;
                case 2:
                        for (int i = 0; i < Red.Length; i++) {
                                Red[i].SetActive(true);
                        }
                        for (int i = 0; i < Yellow.Length; i++) {
                                Yellow[i].SetActive(true);
                        }
                        break;
                case 1:
                        for (int i = 0; i < Red.Length; i++) {
                                Red[i].SetActive(true);
                        }
                        break;
                case 0:
                        break;
                default:
                        break;
                }
                // The pack object itself is activated whatever n was, even when no group is
                // visible.
                MyGameObject.SetActive(true);

        }

        public void Deactive()
        {
                MyGameObject.SetActive(false);

        }


}
