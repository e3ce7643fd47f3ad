using UnityEngine;

public class SwipeSystem : MonoBehaviour
{
    /// <summary>
    /// delegate of swipe
    /// </summary>
    /// <param SwipeKind Type="s"></param>
    public delegate void SwipeDelegate(SwipeX s);

    /// <summary>
    /// swipe event
    /// </summary>
    public event SwipeDelegate OnSwipe;

    /// <summary>
    /// miniimum pixel to swipe
    /// </summary>
    public int MinimumPixel;

    #region Properties

    /// <summary>
    /// my touchpad script
    /// </summary>
    private TouchPad _myTouchPad;

    /// <summary>
    /// My rect transform
    /// </summary>
    private RectTransform _rectTransfrom;

    [HideInInspector]
    public int TouchNumber;

    /// <summary>
    /// Position of current input
    /// </summary>
	[HideInInspector]
    public Vector3 CurrentPos;

    /// <summary>
    /// releted input position
    /// </summary>
	[HideInInspector]
    public Vector3 LastPos;

    /// <summary>
    /// am I touching ?
    /// </summary>
    private bool _touching;

    #endregion

    #region Method

    void Start()
    {
        _rectTransfrom = GetComponent<RectTransform>();

        _myTouchPad = GetComponent<TouchPad>();

        _myTouchPad.OnTouch += _myTouchPad_OnTouch;
    }

    void _myTouchPad_OnTouch(int id, Vector3 pos, TouchPhase phase)
    {

        switch (phase)
        {
            case TouchPhase.Began:
                //base setting in touch
                TouchNumber = id;
                LastPos = pos;
                _touching = true;
                break;
            case TouchPhase.Moved:
            case TouchPhase.Ended:
                if (TouchNumber == id && (_touching))
                {
                    CurrentPos = pos;
                    if (Mathf.Abs(pos.x - LastPos.x) > (_rectTransfrom.rect.width / MinimumPixel))
                    {
                        if (pos.x - LastPos.x > 0)
                        {
                            _touching = false;
                            if (OnSwipe != null)
                                OnSwipe(SwipeX.Right);
                        }
                        else
                        {
                            _touching = false;
                            if (OnSwipe != null)
                                OnSwipe(SwipeX.Left);
                        }
                    }
                }
                break;

        }


    }
    #endregion
}
