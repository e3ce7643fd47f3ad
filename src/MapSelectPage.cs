/*
 * The map page of the classic menu. Active opens it for a car's class; a map button shows the map
 * in the NotifPage, whose enter button comes back to OnSelectClick. The page answers the caller
 * with (true, map index) for a map the car's class may enter, or (false, -1) when closed.
 */
using System;
using UnityEngine;

public class MapSelectPage : MonoBehaviour
{
    public GameObject MyGameObject;
    public NotifPage MyNotifPage;
    public Vector2[] NotifPositions;

    private int _carClass;
    private int _selectedMap = -1;
    private Action<bool, int> _onEnd;

    public void Active(int carClass, Action<bool, int> onEnd)
    {
        _carClass = carClass;
        _onEnd = onEnd;
        _selectedMap = -1;
        MyNotifPage.Reset();
        MyGameObject.SetActive(true);
    }

    public void OnMapClick(int n)
    {
        _selectedMap = n;
        MyNotifPage.Active(MainManager.Instance.MyMapManager.Maps[n], NotifPositions[n], _carClass);
    }

    public void OnSelectClick()
    {
        if (!MainManager.Instance.MyMapManager.Maps[_selectedMap].CarIsAvailble(_carClass))
            return;

        MyGameObject.SetActive(false);
        _onEnd(true, _selectedMap);
    }

    public void OnCloseClick()
    {
        MyNotifPage.Reset();
        MyGameObject.SetActive(false);
        _onEnd(false, -1);
    }
}
