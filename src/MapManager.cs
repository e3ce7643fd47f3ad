/*
 * The maps a taxi run can take place on (set in the scene). A map takes cars of its MinClass or
 * higher; its PassengerPriceRatio scales the fares and TextureName names its texture in Resources/Textures.
 */
using System;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    [Serializable]
    public class Map
    {
        public string FarsiTitle;
        public string FarsiDesc;
        public string TextureName;
        public int MinClass;
        public float PassengerPriceRatio = 1;

        public bool CarIsAvailble(int carClass)
        {
            return carClass >= MinClass;
        }
    }

    public Map[] Maps;
}
