/*
 * Lets the player drag the jack vertically while its x stays fixed, and snaps it into place when
 * it reaches the target jack position on screen. A touch selects the jack in the global FlatTire
 * selection and makes its Rigidbody kinematic so physics does not fight the drag. On release, or
 * when the jack snaps, the selection is cleared and physics is switched back on.
 */
using UnityEngine;

public class FlatTyreJackModel : MonoBehaviour
{
    private int _index = -1;
    public UiObject Ui;
    public Transform MyTransfrom;
    public GameObject MyGameObject;
    public float Xpos;
    public Rigidbody MyRigidbody;

    // Use this for initialization
    private void Start()
    {
        Ui.OnTouchOrMouseDownEvent += Ui_OnTouchOrMouseDownEvent;
        Ui.OnTouchingOrHoldEvent += Ui_OnTouchingOrHoldEvent;
        Ui.OnDetouchOrMouseUpEvent += Ui_OnDetouchOrMouseUpEvent;
    }

    private void Ui_OnTouchOrMouseDownEvent(Vector3 pos, int index)
    {
        FlatTire.Instance.Select(MyGameObject);
        _index = index;
        // Physics stays off until _quitTouch runs for the same pointer.
        MyRigidbody.isKinematic = true;
    }

    private void Ui_OnTouchingOrHoldEvent(Vector3 pos, int index)
    {
        if (_index != index)
            return;
        var newPos = MyTransfrom.position;

        newPos.x = Xpos;

        newPos.y = pos.y;
        newPos.z = pos.z;

        MyTransfrom.position = newPos;

        for (int i = 0; i < FlatTire.Instance.MyScrews.Length; i++)
        {
            // The jack snaps when its screen position is closer than MinStampDistance to
            // MyJack.MyTransform.
            if (
                Vector2.Distance(FlatTire.Instance.WorldToCanvasPoint(FlatTire.Instance.MyJack.MyTransform),
                    FlatTire.Instance.WorldToCanvasPoint(MyTransfrom)) < FlatTire.Instance.MinStampDistance)
            {
                Debug.Log("Innnnnnnnnnnnnnnnnn");
                FlatTire.Instance.JackFakeInPos();
                _quitTouch(pos, index);
                return;
            }
        }
    }


    private void Ui_OnDetouchOrMouseUpEvent(Vector3 pos, int index)
    {
        _quitTouch(pos, index);
    }

    private void Ui_OnCancelEvent(Vector3 pos, int index)
    {
        _quitTouch(pos, index);
    }


    private void _quitTouch(Vector3 pos, int index)
    {
        FlatTire.Instance.UnSelect();
        if (_index != index)
            return;
        // Only the pointer that owns the drag clears it and switches physics back on. UnSelect
        // above runs for any pointer.
        _index = -1;
        MyRigidbody.isKinematic = false;
    }
}
