/*
 * Holds an inspector-filled array of Car records, each pairing two names, a prefab and a boarding
 * limit with four CarDetail wear gauges.
 */
using System;
using UnityEngine;

public class CarManager : MonoBehaviour
{
    public Car[] Cars;

    #region Class
    [Serializable]
    public class CarDetail
    {
        public float MaxValue;
        public float Value;
        public int RepairPrice;
        /// <summary>
        /// Restores the gauge to its maximum; RepairPrice is only stored, and nothing in this
        /// method charges it.
        /// </summary>
        public void Repair()
        {
            Value = MaxValue;
        }
    }
    [Serializable]
    public class Car
    {
        public string Name;
        public string OstensibleName;
        public CarDetail Engine;
        public CarDetail BreakPad;
        public CarDetail Tires;
        public CarDetail Pile;
        public int MaxAboard;
        public GameObject Prefab;
    }
    #endregion
}
