/*
 * Pedestrian that walks from lane to lane across the road. Activate places it DistanceToCenter
 * left of lane 0 and sets it moving. Update lerps its x toward the target lane and, on arrival,
 * chooses the next move. GoNextLine and GoPreviusLine turn back at the lane ends, and
 * ObjectTransform's x scale records which way it faces. Danger makes it run 6 units away from the
 * car at double speed.
 */
using UnityEngine;

/// <summary>
/// Passer.
/// </summary>
public class Passer : Obstacle {
    public PasserModel MyModel;
    public Transform ParentOfModel;
    public Transform ModelTransfrom;
    public Transform ObjectTransform;
    public Transform LoockAter;
    public PassengerType MyType;
    public PasserTriggerManage MyChecker;
    public int CurrentLine;
    public int NextLine;
    public int TargetLine;
    bool _changeLine;
    public float DistanceToCenter;
    float _startPos;
    float _targetPos;
    float t = 0;
    public float DangerSpeed = 1;
    public float GeneralSpeed;
    public float WalkSpeed;
    public float WalkTime;
    public void SetModel(PassengerType type){
     
        // Creates the model for the type under ParentOfModel and takes its animator; without a
        // prefab the previous model and animator stay.
        MyType = type;
        PasserModel pfb = DataBase.Instance.GetPasserModel(MyType);
        if(pfb != null){
            MyModel = Instantiate(pfb) as PasserModel;
            MyModel.MyTransform.parent = ParentOfModel;
            MyModel.MyTransform.localPosition = new Vector3(0, 0, 0);
            MyAnimator = MyModel.MyAnimator;
        }
    }

    public override void Activate (int lineNumber, float z,LineManager linemanager)
    {
		MyModel.SetMaterialMesh ();
        t = 0;
        CurrentLine = 0;
        _changeLine = false;
        Vector3 scale = ModelTransfrom.position;
        if(MyLineManager){
            // Starts the model DistanceToCenter left of lane 0.
            scale.x = MyLineManager.MyLine[0].X - DistanceToCenter;
            GoNextLine();
        }
            ModelTransfrom.position = scale;
        MyChecker.MyCollier.enabled = true;
        base.Activate (lineNumber, z,linemanager);
        GoNextLine();

        
    }
    /// <summary>
    /// Re-enables the checker collider, returns to normal speed and resumes walking half a second
    /// later.
    /// </summary>
    void ActiveColider(){
        MyChecker.MyCollier.enabled = true;
        DangerSpeed = 1;
        Invoke("GoNextLine",0.5f);
    }
	// Update is called once per frame
                    	void Update () {
        
        LoockAter.LookAt(CoreManager.Instance.MyCameraSystem.CameraTransfrom);
        MyAnimator.speed = GeneralSpeed;
        if(_changeLine == true){
            t += Time.deltaTime;
            Vector3 scale = ModelTransfrom.position;
            // Duration is WalkTime / GeneralSpeed / DangerSpeed: WalkTime 4 with GeneralSpeed 1
            // takes 4 s, or 2 s while fleeing at DangerSpeed 2.
            scale.x = Mathf.Lerp(_startPos, _targetPos, t / (WalkTime  / GeneralSpeed  / DangerSpeed));
            ModelTransfrom.position = scale;
            MyAnimator.SetBool("Walk",true);
            if(Mathf.Abs(ModelTransfrom.position.x - _targetPos) < 0.1f){
                // After a flee it stops where it is. Otherwise 80% of arrivals keep walking in the
                // facing direction; the other 20% go forward (30%), back (42%) or pause 0.5–3 s
                // (28%), each branch using a fresh Random.value.
                if(DangerSpeed != 1){
                    MyAnimator.SetBool("Walk",false);
                    _changeLine = false;
                    CurrentLine = TargetLine;
                    
                }else{
                    MyAnimator.SetBool("Walk",false);
                    _changeLine = false;
                    CurrentLine = TargetLine;
                    if(Random.value > 0.8f){
                        if(Random.value < 0.3f){
                            GoNextLine();
                        }else if(Random.value < 0.6f){
                            GoPreviusLine();
                        }else{
                            Invoke("GoNextLine",Random.Range(0.5f,3));
                        }
                    }else{
                        if(ObjectTransform.localScale.x > 0){
                            GoNextLine();
                        }else{
                            GoPreviusLine();
                        }
                    }
                    
                }
            }

        }
    }
    public void GoToLine(int n){
        NextLine = n;
        if(CurrentLine < NextLine){
            GoNextLine();
        }else if(CurrentLine > NextLine){
            GoPreviusLine();
        }
    }
    public void GoNextLine(){
        // Turns back at the last lane; the new target is CurrentLine + 1, and scale x is set to 1
        // to face forward.
        if(TargetLine < MyLineManager.MyLine.Length - 1){
            t = 0;
        TargetLine = CurrentLine + 1;
        _changeLine = true;
        _startPos = ModelTransfrom.position.x;
			if (TargetLine < MyLineManager.MyLine.Length) {
				_targetPos = MyLineManager.MyLine [TargetLine].X - DistanceToCenter;
			}
        ObjectTransform.localScale = new Vector3(1,1,1);
            }else{
                GoPreviusLine();
            }
    }
   public void GoPreviusLine(){
		// At lane 0 it turns toward the next lane instead; scale x is set to −1 to face backward.
		if (TargetLine > 0) {
			t = 0;
			TargetLine = CurrentLine - 1;
			_changeLine = true;
            _startPos = ModelTransfrom.position.x;
			if (TargetLine < MyLineManager.MyLine.Length) {
				_targetPos = MyLineManager.MyLine [TargetLine].X - DistanceToCenter;
			}
			ObjectTransform.localScale = new Vector3(-1,1,1);
		} else {
			GoNextLine();
		}
    }

    /// <summary>
    /// Counts the scare, plays the pedestrian's and driver's voices, and faces away from the car.
    /// It then runs 6 units that way at DangerSpeed 2, and TargetLine 0 together with the
    /// DangerSpeed branch in Update stops it on arrival.
    /// </summary>
    internal void Danger()
    {
        LeagueRewards.Instance.AddValue(LeagueRewards.LeagueType.ScarePeapleAll, 1);
        LeagueRewards.Instance.AddValue(LeagueRewards.LeagueType.ScarePeapleMatch, 1);
        QuestManager.Instance.ScaredPeople(MyType);
        AudioManager.AudioPart t = new AudioManager.AudioPart();
        t.Clip = MyModel.Voices;
        t.MaxWait = 1;
        t.Name = "PasserVoice";
        AudioManager.Instance.Play(t, false);
        DriverVoices.Instance.Play(DriverVoices.DriverDiloges.PasserCrash);
        int destination = 0;
        if(CarControler.Instance.CarTransform.position.x > ParentOfModel.position.x){
            ObjectTransform.localScale = new Vector3(-1, 1, 1);
        }else{
            ObjectTransform.localScale = new Vector3(1, 1, 1);
        }
        if(ObjectTransform.localScale.x > 0){
            _targetPos = ModelTransfrom.position.x + 6;
        }else{
            _targetPos = ModelTransfrom.position.x - 6;
        }
        this.t = 0;
        TargetLine = destination;
        _changeLine = true;
        _startPos = ModelTransfrom.position.x;
        DangerSpeed = 2;
        MyAnimator.SetTrigger("Run");
    }
}
