/*
 * Runs the flat-tyre mini-game as a fixed sequence of steps held in CurrentState. Start begins at
 * Start and, one second later, moves to PickUpJack. The step methods, called in order
 * (JackFakeInPos, JackUpAndCarUp, EndOpeningNuts, FlatTyreInPos, NewTireOnLent, EndNutsClosing,
 * CarDowned), each set the next state, switch the tools involved and call ChangeCamera. Update
 * shows a hint for the current step after HintMinTime seconds without a select or unselect, and
 * Select and UnSelect restart that timer. Helper methods map world positions through the first
 * camera to screen or canvas coordinates.
 */
using UnityEngine;

public class FlatTire : MonoBehaviour
{
    public enum MiniGameState
    {
        Start,
        PickUpJack,
        UseJack,
        UseWrench,
        DropFlatTyre,
        UseNewTire,
        PickUpNutAndPutPosWithAchar,
        UseJackToDownedCar,
        EndMiniGame
    }

    /// <summary>
    /// Backing field. The setter below only stores it, since every switch branch is empty, so what
    /// each state does lives in the step methods and ChangeCamera.
    /// </summary>
    MiniGameState _currentState;

    /// <summary>
    /// Set in Awake, so Instance is null before this object wakes.
    /// </summary>
    static FlatTire _refrence = null;

    public static FlatTire Instance
    {
        get { return _refrence; }
    }

    public Camera[] MyCameras;
    public FlatTyreCameraManager CameraManage;

    public MiniGameState CurrentState
    {
        get
        {
            return _currentState;
        }

        set
        {
            _currentState = value;
            switch (_currentState)
            {
                case MiniGameState.Start:
                    break;
                case MiniGameState.PickUpJack:
                    break;
                case MiniGameState.UseJack:
                    break;
                case MiniGameState.UseWrench:
                    break;
                case MiniGameState.DropFlatTyre:
                    break;
                case MiniGameState.UseNewTire:
                    break;
                case MiniGameState.PickUpNutAndPutPosWithAchar:
                    break;
                case MiniGameState.EndMiniGame:
                    break;
            }
        }
    }

    public FlatTureNut[] MyNuts;
    public AnimationCurve HardnessRotateCurve;

    public FlatTyreScrew[] MyScrews;
    public TutFinger[] MyFingers;
    public Ghoti MyGhoti;
    public FlatTyreMiniGame MyJack;
    public FlatTyreJackModel MyJackFake;
    public JackHint MyJackHint;

    public Transform MyLent;
    public float MaxFullRotate = 720;
    public FlatTyreWrench MyWrench;
    public FlatTireObejct FlatTireBad;
    public NewTire MyNewTire;

    public float WrenchMinStampDistance = 2;
    public float MinStampDistance = 2;

    public Transform FlatTyrePos;

    public FlatTyreCameraManager MyCameraManager;
    public Vector2 BoxUiPos;
    public Transform BoxTransform;
    public RectTransform UIBoxPivot;
    public bool Selected;
    public GameObject ObjectSelected;
    /// <summary>
    /// Time of the last select or unselect; Update compares it with Time.time to decide when to
    /// show a hint.
    /// </summary>
    float _lastTouch;
    public float HintMinTime=3;
    private void Awake()
    {
        _refrence = this;
    }

    void OnDisable()
    {
        Destroy(_refrence);
    }

    public void Select(GameObject g)
    {
        DeactiveHint();
        Selected = true;
        ObjectSelected = g;
        _lastTouch=Time.time;
    }

    public void UnSelect()
    {
        Selected = false;
        ObjectSelected = null;
        _lastTouch=Time.time;

    }

    /// <summary>
    /// Converts through viewport space to canvas units centred on the canvas: on an 800 x 600
    /// canvas, viewport (0.5, 0.5) maps to (0, 0) and (1, 1) maps to (400, 300).
    /// </summary>
    public Vector2 WorldToCanvasCentered(Transform transform)
    {
        Vector2 temp;
        temp = MyCameras[0].WorldToViewportPoint(transform.position);
        Vector2 ret = new Vector2(temp.x * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * 0.5f,
            temp.y * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y * 0.5f);
        return ret;

    }
   /// <summary>
   /// Returns the first camera's pixel position with depth dropped.
   /// </summary>
   public Vector2 WorldToScreenPoint(Transform transform)
    {
        Vector2 temp;
        temp = MyCameras[0].WorldToScreenPoint(transform.position);
        return temp;

    }   
    /// <summary>
    /// Same as WorldToCanvasCentered but with the origin at the bottom-left: viewport (0.25, 0.5)
    /// on an 800 x 600 canvas gives (200, 300).
    /// </summary>
    public Vector2 WorldToCanvasPoint(Transform transform)
    {
        Vector2 temp;
        temp = MyCameras[0].WorldToViewportPoint(transform.position);
        Vector2 ret = new Vector2(temp.x * CanvasRect.sizeDelta.x ,
            temp.y * CanvasRect.sizeDelta.y );
        return ret;

    }

    public Transform Poooos;

    public void PuttingTools(Tools tool)
    {
        Debug.Log("Puted " + tool);
    }

    public enum Tools
    {
        Wrench,
        FlatTyre,
        Jack,
        Nut
    }

    public RectTransform CanvasRect;

    void Start()
    {
        // Limits input to the General UI group and makes InputManager use this scene's cameras
        // before the first step begins.
        InputManager.SetActiveUIGroups(new UiGroups[] { UiGroups.General });
        InputManager.InputCamerasArr = MyCameras;
        CurrentState = MiniGameState.Start;
        StartingState();
    }

    public void StartingState()
    {

        ChangeCamera();
        // Invoke looks the method up by its name, so renaming StartingWait silently stops the game
        // from advancing past Start.
        Invoke("StartingWait", 1);
    }

    void StartingWait()
    {
        StartPickUpJack();
    }

    public void StartPickUpJack()
    {

        CurrentState = MiniGameState.PickUpJack;
        MyJack.ActivePosBox();
        MyJackFake.MyGameObject.SetActive(true);
        ChangeCamera();
    }

    /// <summary>
    /// Hides MyJackFake once it is placed and goes straight to the UseJack step.
    /// </summary>
    public void JackFakeInPos()
    {
        MyJackFake.MyGameObject.SetActive(false);
        JackUse();
    }

    public void JackUse()
    {
        CurrentState = MiniGameState.UseJack;
        ChangeCamera();
        MyJack.Active(FlatTyreMiniGame.State.JackUp);
    }

    /// <summary>
    /// Switches off the jack and brings the wrench and MyGhoti into place for the nut step.
    /// </summary>
    public void JackUpAndCarUp()
    {
        MyJack.SwitchOn = false;
        CurrentState = MiniGameState.UseWrench;
        MyWrench.Active();
        MyGhoti.ChangeLoc(Ghoti.LocState.Inpos);
        ChangeCamera();
    }

    public void EndOpeningNuts()
    {
        CurrentState = MiniGameState.DropFlatTyre;
        // Puts every nut into Closing mode with hardness 0, ready for the tightening step that
        // comes after the new tyre is on.
        for (int i = 0; i < MyNuts.Length; i++)
        {
            MyNuts[i].CurrentType = FlatTureNut.OpenClose.Closing;
            MyNuts[i].HardnessValue = 0;
        }

        FlatTireBad.CurrentState = FlatTireObejct.State.Droped;
        MyGhoti.ChangeLoc(Ghoti.LocState.Out);
        FlatTyrePos.gameObject.SetActive(true);
        ChangeCamera();
        MyWrench.Dective();


    }

    /// <summary>
    /// Swaps the removed tyre and its drop target for the new tyre.
    /// </summary>
    public void FlatTyreInPos()
    {
        FlatTireBad.MyGameObejct.SetActive(false);
        FlatTyrePos.gameObject.SetActive(false);
        MyNewTire.gameObject.SetActive(true);
        CurrentState = MiniGameState.UseNewTire;
        ChangeCamera();
    }

    public void NewTireOnLent()
    {
        MyGhoti.ChangeLoc(Ghoti.LocState.Inpos);
        MyWrench.Active();
        CurrentState = MiniGameState.PickUpNutAndPutPosWithAchar;
        ChangeCamera();
    }

    public void EndNutsClosing()
    {
        CurrentState = MiniGameState.UseJackToDownedCar;
        MyWrench.Dective();
        MyGhoti.ChangeLoc(Ghoti.LocState.Out);
        MyJack.Active(FlatTyreMiniGame.State.JackDown);
        ChangeCamera();
    }

    public void CarDowned()
    {
        CurrentState = MiniGameState.EndMiniGame;
        MyJack.SwitchOn = false;
        MyJack.gameObject.SetActive(false);
        ChangeCamera();
    }


    /// <summary>
    /// Shows a hint once more than HintMinTime seconds have passed since the last select or
    /// unselect, nothing is held, and the first finger hint is not already visible.
    /// </summary>
    void Update()
    {
        if (Time.time-_lastTouch>HintMinTime && !Selected && !MyFingers[0].MyGameObject.activeSelf)
        {
            ShowHint();
        }
    }

    /// <summary>
    /// Only PickUpJack, UseJack and UseWrench have a hint. The finger hint receives the tool and
    /// its target transforms, and every other state shows nothing.
    /// </summary>
    public void ShowHint()
    {
        switch (CurrentState)
        {

            case MiniGameState.Start:
                break;
            case MiniGameState.PickUpJack:
                MyFingers[0].Active(TutFinger.State.TwoPos,MyJackFake.MyTransfrom,MyJack.MyTransform);
                break;
            case MiniGameState.UseJack:
                MyJackHint.Active(true);
                break;

        case MiniGameState.UseWrench:
                MyFingers[0].Active(TutFinger.State.TwoPos,MyWrench.MyTransform,MyNuts[0].MyTransfrom);
                break;
            case MiniGameState.DropFlatTyre:
                break;
            case MiniGameState.UseNewTire:
                break;
            case MiniGameState.PickUpNutAndPutPosWithAchar:
                break;
            case MiniGameState.EndMiniGame:
                break;

        }
    }

    /// <summary>
    /// Called by Select, so picking up an object hides both kinds of hint.
    /// </summary>
    public void DeactiveHint()
    {
        Debug.Log("Deactive");
        MyFingers[0].Dective();
        MyJackHint.Deactive();
    }

    /// <summary>
    /// Maps each state to a camera index of MyCameraManager. States with no call (DropFlatTyre,
    /// UseNewTire, PickUpNutAndPutPosWithAchar) keep the previous camera, and lowering the car
    /// reuses camera 2 from UseJack.
    /// </summary>
    public void ChangeCamera()
    {
        switch (CurrentState)
        {

            case MiniGameState.Start:
                MyCameraManager.ChangeCamera(0);

                break;
            case MiniGameState.PickUpJack:
                MyCameraManager.ChangeCamera(1);

                break;
            case MiniGameState.UseJack:
                MyCameraManager.ChangeCamera(2);
                break;
            case MiniGameState.UseWrench:
                MyCameraManager.ChangeCamera(3);

                break;
            case MiniGameState.DropFlatTyre:
                break;
            case MiniGameState.UseNewTire:
                break;
            case MiniGameState.PickUpNutAndPutPosWithAchar:
                break;
            case MiniGameState.EndMiniGame:
                MyCameraManager.ChangeCamera(4);
                break;
            case MiniGameState.UseJackToDownedCar:
                MyCameraManager.ChangeCamera(2);
                break;

        }
    }
}
