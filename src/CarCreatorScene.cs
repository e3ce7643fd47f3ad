/*
 * Turns a loose car model under Parent into a configured CarModel object, using the editor context
 * menu. Search walks every transform under Parent and fills the wheel and bumper slots from
 * letters found in each object's name. Make then reparents the bumpers and InBodyThings under
 * Body, moves Body and the four wheels under a new root, and assigns the wheel arrays by def. It
 * also copies the animator controller and driving values from the prefab that SetState selects.
 * Search is optional, but Make needs Parent, Body and all four wheel fields set before it runs.
 */
using UnityEngine;

public class CarCreatorScene : MonoBehaviour {

    /// <summary>
    /// Template models, one per HealthState; Make reads BodyAnimator and the tuning values from the
    /// one that SetState selects.
    /// </summary>
    public CarModel NormalHealthPrefab;
    public CarModel HalfHealthPrefab;
    public CarModel RuinedPrefab;

    public HealthState SetState;

    public CarType Type;
   

    /// <summary>
    /// Selects which wheel pair Make puts in CarWheel: Forward puts the back wheels there and the
    /// front pair in CarWheelDiffrencial, and Back swaps them.
    /// </summary>
    public enum Def
    {
        Forward,Back
    }

    public Def def;   

    public GameObject Parent;

    public GameObject Body;


    public GameObject FrontBumper;

    public GameObject BackBumper;

    /// <summary>
    /// Objects Make reparents under Body; every element must be non-null because the loop has no
    /// check.
    /// </summary>
    public GameObject[] InBodyThings;


    public GameObject FrontLeftWheel;

    public GameObject FrontRightWheel;

    public GameObject BackLeftWheel;

    public GameObject BackRightWheel;



    public Transform MakeBackLightPos;

    public Transform MakeExhuastPos;

    public GameObject BackLightPrefab;

    public GameObject ExhaustPrefab;



    private Animator anim;
    private RuntimeAnimatorController runtimeAnimator;

    [ContextMenu("Find")]
    public void Search()
    {
         
        // The result includes Parent itself, so Parent's own name is matched as well.
        Transform[] a= Parent.GetComponentsInChildren<Transform>();
        GameObject[] GameObjects = new GameObject[a.Length];
        for (int i = 0; i < GameObjects.Length; i++)
        {
            GameObjects[i] = a[i].gameObject;
        }

        for (int i = 0; i < GameObjects.Length; i++)
        {
            // A name is a wheel if it contains w. Within that, r is tested before l, so a name
            // with both goes to the right side, and b is tested before f. For example w_f_r has w
            // and r but no b, then has f, so it becomes FrontRightWheel. A later match in
            // traversal order overwrites an earlier one.
            if (SearchInName(GameObjects[i].name, "w"))
            {
                if (SearchInName(GameObjects[i].name, "r"))
                {
                    if (SearchInName(GameObjects[i].name, "b"))
                    {
                        BackRightWheel = GameObjects[i];
                        continue;

                    }
                    else if (SearchInName(GameObjects[i].name, "f"))
                    {
                        FrontRightWheel = GameObjects[i];
                        continue;
                    }
                }
                else if (SearchInName(GameObjects[i].name, "l"))
                {
                    // Left-wheel matches have no continue, so these names also go on to the bumper
                    // test below.
                    if (SearchInName(GameObjects[i].name, "b"))
                    {
                        BackLeftWheel = GameObjects[i];

                    }
                    else if (SearchInName(GameObjects[i].name, "f"))
                    {

                        FrontLeftWheel = GameObjects[i];
                    }
                }

            }


            // A name with b and f becomes the front bumper; otherwise a name containing bb becomes
            // the back bumper.
            if (SearchInName(GameObjects[i].name, "b"))
            {
                if (SearchInName(GameObjects[i].name, "f"))
                {
                    FrontBumper = GameObjects[i];
                }
                else if (SearchInName(GameObjects[i].name, "bb"))
                {
                    BackBumper = GameObjects[i];
                }
            }
        }
    }

    /// <summary>
    /// Case-insensitive test that name contains every key, returning true when keys is empty. Keys
    /// are lowercased in place, so a caller's array is changed.
    /// </summary>
    public bool SearchInName(string name,params string[] keys)
    {
        name = name.ToLower();
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i] = keys[i].ToLower();
            if (name.IndexOf(keys[i]) == -1)
                return false;
        }
        return true;
    }

    [ContextMenu("Create Object On Scene")]
    public void Make()
    {
        GameObject NewGameObject = new GameObject();
        // The new root is named <Type>_<SetState> and is placed at Parent's world position.
        NewGameObject.name = Type.ToString() + "_" + SetState;
         
        /*repair position*/
        NewGameObject.transform.position = Parent.transform.position;
        
        CarModel carModel = NewGameObject.AddComponent<CarModel>();
         
        /*Arrange*/
        if (FrontBumper)
        {
            FrontBumper.transform.parent = Body.transform; FrontBumper.name = "Front_Bumper";
        }
         
        if (BackBumper)
        {
            BackBumper.transform.parent = Body.transform; BackBumper.name = "Back_Bumper";
        }
        for (int i = 0; i < InBodyThings.Length; i++)
        {
            InBodyThings[i].transform.parent = Body.transform;
        }

        // Body is moved after its children, so they come along with it; zeroing its local position
        // places it exactly at the new root.
        Body.transform.parent = NewGameObject.transform; Body.name = "Body";
        Body.transform.localPosition = new Vector3(0, 0, 0);

        // Setting transform.parent keeps each wheel's world position while giving it a fixed name.
        FrontLeftWheel.transform.parent = NewGameObject.transform; FrontLeftWheel.name = "L_F_wheel";
        FrontRightWheel.transform.parent = NewGameObject.transform; FrontRightWheel.name = "R_F_wheel";
        BackLeftWheel.transform.parent = NewGameObject.transform; BackLeftWheel.name = "L_b_wheel";
        BackRightWheel.transform.parent = NewGameObject.transform; BackRightWheel.name = "R_b_wheel";
             

        /*Wheels*/
        carModel.ForwardWheel = new Transform[2];
        // ForwardWheel is always the front pair, whatever def is.
        carModel.ForwardWheel[0] = FrontLeftWheel.transform;
        carModel.ForwardWheel[1] = FrontRightWheel.transform;

        if (def==Def.Forward)
        {
                    
            carModel.CarWheel = new Transform[2];
            carModel.CarWheel[0] = BackLeftWheel.transform;
            carModel.CarWheel[1] = BackRightWheel.transform;

            carModel.CarWheelDiffrencial = new Transform[2];
            carModel.CarWheelDiffrencial[0] = FrontLeftWheel.transform;
            carModel.CarWheelDiffrencial[1] = FrontRightWheel.transform;
        }
        else
        {
            carModel.CarWheel = new Transform[2];
            carModel.CarWheel[0] = FrontLeftWheel.transform;
            carModel.CarWheel[1] = FrontRightWheel.transform;

            carModel.CarWheelDiffrencial = new Transform[2];
            carModel.CarWheelDiffrencial[0] = BackLeftWheel.transform;
            carModel.CarWheelDiffrencial[1] = BackRightWheel.transform;
        }

            
        CarModel CarAnimatorPref;

        // anim supplies the animator controller and CarAnimatorPref supplies the tuning values for
        // the chosen state.
        switch (SetState)
        {
            case HealthState.Normal:

                anim = NormalHealthPrefab.BodyAnimator;
                CarAnimatorPref=NormalHealthPrefab;

                break;
            case HealthState.HalfRuined:
                
                anim = HalfHealthPrefab.BodyAnimator;
                CarAnimatorPref = HalfHealthPrefab;
                break;
            case HealthState.Ruined:
                anim = RuinedPrefab.BodyAnimator;

                CarAnimatorPref = RuinedPrefab;
                break;
            default:
                anim = NormalHealthPrefab.BodyAnimator;
                CarAnimatorPref = RuinedPrefab;
                break;
        }
             
        // The new Animator on Body gets the same controller reference as the template's Animator.
        carModel.BodyAnimator = Body.AddComponent<Animator>();
        runtimeAnimator = anim.runtimeAnimatorController;
        carModel.BodyAnimator.runtimeAnimatorController = anim.runtimeAnimatorController;

     

        carModel.MyTransform = NewGameObject.transform;
        carModel.BodyTransform = Body.transform;

        // This must run after all the reparenting, so that the body and wheel renderers are found
        // under the new root. GetMeshFilter later searches this list for a name starting with b,
        // and Body matches.
        carModel.MeshRenderer();

        // Copies the template's driving values and passenger capacity onto the new model.
        carModel.MinSpeed = CarAnimatorPref.MinSpeed;
        carModel.MaxSpeed = CarAnimatorPref.MaxSpeed;
        carModel.RangeLevelSpeed = CarAnimatorPref.RangeLevelSpeed;
        carModel.GasAddTime = CarAnimatorPref.GasAddTime;
        carModel.BrakeReduceSpeedTime = CarAnimatorPref.BrakeReduceSpeedTime;
        carModel.IdleReduceSpeedTime = CarAnimatorPref.IdleReduceSpeedTime;

        carModel.StartChance = CarAnimatorPref.StartChance;
        carModel.StartingCarTime = CarAnimatorPref.StartingCarTime;

        carModel.PassengerCapacityMax=CarAnimatorPref.PassengerCapacityMax;
    }


    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
