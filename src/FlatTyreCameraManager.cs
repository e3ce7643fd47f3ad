/*
 * Stores camera poses (position, rotation and field of view) captured through editor context
 * menus. Start snaps the camera to the first pose. ChangeCamera then lets Update blend frame by
 * frame from the last reached pose to the requested one. currntInt holds the pose last arrived at
 * and nextInt the target. CamPoses must hold an entry before Start, and every index passed to
 * ChangeCamera must exist in the list.
 */
using System.Collections.Generic;
using UnityEngine;


public class FlatTyreCameraManager : MonoBehaviour
{
    public Transform MyTransform;
    public Camera MyCamera;
    public List<CamPos> CamPoses;
    public int EditModeNumber;
    public float Speed;
    float _t;
    bool _lerping;
    int currntInt;
    int nextInt;
    [System.Serializable]
    public class CamPos
    {
        public string Name;
        public Vector3 Pos;
        public Quaternion Rot;
        public float FieldOfView;
    }
    [ContextMenu("Capture")]
   public void Capture()
    {
        // Names are one-based counts, so the third captured pose is named "3".
        CamPoses.Add(new CamPos { Name = (CamPoses.Count + 1).ToString(), Pos = MyTransform.position, Rot = MyTransform.rotation,FieldOfView = MyCamera.fieldOfView});
    }
    [ContextMenu("AgainCapture")]
    public void AgainCapture()
    {
        // An out-of-range EditModeNumber does nothing; a valid one overwrites that pose but keeps
        // its name.
        if(EditModeNumber < CamPoses.Count)
        {
            CamPoses[EditModeNumber] = new CamPos { Name = CamPoses[EditModeNumber].Name, Pos = MyTransform.position, Rot = MyTransform.rotation, FieldOfView = MyCamera.fieldOfView};
        }
    }
    [ContextMenu("Clear")]
    public void Clear()
    {
        CamPoses.Clear();
    }

    private void Start()
    {
        MyTransform.position = CamPoses[0].Pos;
        MyTransform.rotation = CamPoses[0].Rot;
        MyCamera.fieldOfView = CamPoses[0].FieldOfView;
    }

    void Update()
    {
        if (_lerping)
        {
            _t += Time.deltaTime;
            // The blend fraction is elapsed time over Speed times distance, so a longer move takes
            // longer: Speed 0.5 and distance 4 reach fraction 1 after 2 seconds, after which Lerp
            // clamps.
            MyTransform.position = Vector3.Lerp(CamPoses[currntInt].Pos, CamPoses[nextInt].Pos, _t / (Speed * Vector3.Distance(CamPoses[currntInt].Pos, CamPoses[nextInt].Pos)));
            MyTransform.rotation = Quaternion.Lerp(CamPoses[currntInt].Rot, CamPoses[nextInt].Rot, _t / (Speed * Vector3.Distance(CamPoses[currntInt].Pos, CamPoses[nextInt].Pos)));
            MyCamera.fieldOfView = Mathf.Lerp(CamPoses[currntInt].FieldOfView, CamPoses[nextInt].FieldOfView, _t / (Speed * Vector3.Distance(CamPoses[currntInt].Pos, CamPoses[nextInt].Pos)));
            // Unity's Vector3 and Quaternion == compare approximately, and field of view only
            // needs to be within 1 degree, so arrival is detected once the fraction reaches 1.
            if (MyTransform.position == CamPoses[nextInt].Pos && MyTransform.rotation == CamPoses[nextInt].Rot && Mathf.Abs(MyCamera.fieldOfView - CamPoses[nextInt].FieldOfView) < 1)
            {
                currntInt = nextInt;
                _lerping = false;
                _t = 0;
            }
        }
    }
    public void ChangeCamera(int n)
    {
        // The blend always starts from CamPoses[currntInt], so calling this mid-blend makes the
        // camera jump back to the last reached pose.
        nextInt = n;
        _t = 0;
        _lerping = true;
    }
}
