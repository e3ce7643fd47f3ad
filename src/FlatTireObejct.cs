/*
 * Lets the player drag the loose tyre vertically while its x stays fixed, drop it so it falls
 * under a growing per-frame pull, and snap it into place once it comes near the target on screen.
 * The touch handlers share _index, which ties a drag to one pointer, and CurrentState, which the
 * down, release and Update paths all read. Update runs every frame to keep the tyre upright,
 * squash the ZirPanchar child near the ground, and apply the fall.
 */
using System;
using UnityEngine;

public class FlatTireObejct : MonoBehaviour
{
    public enum State
    {
        OnLent,
        OnHold,
        Droped,
        InBox
    }

    /// <summary>
    /// Pointer id of the current drag, or -1 when no drag is active.
    /// </summary>
    private int _index = -1;
    public State CurrentState;

    public Transform MyTransform;
    public float Xpos;
    public GameObject MyGameObejct;
    public Transform ZirPanchar;
    public float ZeroValue;
    public float MaxValue;
    public UiObject Ui;

    [Range(0, 1)] public float Value;


    private void OnValidate()
    {
        CheckSize();
    }

    // Use this for initialization
    private void Start()
    {
        Ui.OnTouchOrMouseDownEvent += Ui_OnTouchOrMouseDownEvent;
        Ui.OnTouchingOrHoldEvent += Ui_OnTouchingOrHoldEvent;
        Ui.OnDetouchOrMouseUpEvent += Ui_OnDetouchOrMouseUpEvent;
        Ui.OnCancelEvent += Ui_OnCancelEvent;
    }

    private void Ui_OnTouchOrMouseDownEvent(Vector3 pos, int index)
    {
        // A drag can start only while the tyre is Droped, so after it snaps into place and becomes
        // InBox it ignores further touches.
        if (CurrentState == State.Droped)
        {
            _index = index;
        }
        else
        {
            _index = -1;
            return;
        }

        if (FlatTire.Instance.Selected)
        {
            _index = -1;
            return;
        }

        FlatTire.Instance.Select(MyGameObejct);
    }


    private void Ui_OnTouchingOrHoldEvent(Vector3 pos, int index)
    {
        if (_index != index)
            return;
        CurrentState = State.OnHold;
        var newPos = MyTransform.position;

        newPos.x = Xpos;

        newPos.y = pos.y;
        newPos.z = pos.z;

        MyTransform.position = newPos;

        // Resets the fall speed so that a later drop starts from rest.
        _gravity = 0;


        // The snap radius is three times MinStampDistance, measured between the screen positions
        // of the tyre and FlatTyrePos.
        if (
            Vector2.Distance(FlatTire.Instance.WorldToCanvasPoint(FlatTire.Instance.FlatTyrePos),
                FlatTire.Instance.WorldToCanvasPoint(MyTransform)) < FlatTire.Instance.MinStampDistance*3)
        {
            FlatTire.Instance.FlatTyreInPos();
            CurrentState = State.InBox;
            _quitTouch(pos, index);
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
        if (_index != index)
            return;

        // This runs only for the pointer that owns the drag. A tyre that snapped stays InBox here,
        // and only a tyre still OnHold falls.
        _index = -1;
        FlatTire.Instance.UnSelect();
        if (CurrentState == State.OnHold)
            CurrentState = State.Droped;
    }


    public void CheckSize()
    {
        var newScale = ZirPanchar.localScale;
        // Only the y scale follows Value. The x and z scale are kept as they are.
        newScale.y = Value;
        ZirPanchar.localScale = newScale;
    }

    /// <summary>
    /// Distance the tyre falls this frame. It grows by 0.0025 each frame, so the falls run 0,
    /// 0.0025, 0.005 and so on.
    /// </summary>
    private float _gravity;


    // Update is called once per frame
    private void Update()
    {
        if (MyTransform.eulerAngles.z > 0.01f)
        {
            var euller = MyTransform.eulerAngles;
            // Sets z to zero so the tyre never stays tilted.
            euller.z -= MyTransform.eulerAngles.z;
            MyTransform.eulerAngles = euller;
        }
        if (MyTransform.position.y <= 0.25f && MyTransform.position.y >= 0.15f)
        {
            // Maps heights from 0.15 to 0.25 onto Value from 0 to 0.8. For example, y = 0.2 gives
            // (0.2 - 0.15) * 8 = 0.4.
            Value = (MyTransform.position.y - 0.15f)*8;
            CheckSize();
        }
        else
            CheckSize();

        if (CurrentState == State.Droped)
        {
            if (MyTransform.position.y >= 0.16f)
            {
                var newY = MyTransform.position;
                newY.y -= _gravity;
                _gravity += 0.0025f;
                MyTransform.position = newY;
            }
            else
            {
                // Clamps the tyre at the ground height of 0.15, which also makes Value 0 there.
                var newY = MyTransform.position;
                newY.y = 0.15f;
                MyTransform.position = newY;
            }
        }
    }
}
