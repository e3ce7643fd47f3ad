/*
 * A row of road parts spread across the lanes. Start creates one fewer normal part than there are
 * lanes, plus one Sorakh part, so with 4 lanes there are 3 normal parts and 1 Sorakh part. Every
 * lane gets exactly one part. On each enable, S runs after 0.5 s: it puts the Sorakh part in a
 * random lane and the normal parts in the remaining lanes, using lk to track which lanes are
 * taken. When the player touches a part, the part reports to CoreManager.CarOnBump along with its
 * Sorakh flag.
 */
using UnityEngine;




/// <summary>
/// کلاس مربوط به رفتار چاله و گودال
/// </summary>
public class Bump : EnvironmentObject
{
    #region variables
    [Header("Bump Settings")]
    public GameObject BumpNormalPrefab;
    public GameObject BumpSorakhPrefab;
    public BumpPart[] NormalBump;
    public BumpPart SorakhBump;
    #endregion variables
    public bool[] lk;

    #region behavior


    /// <summary>
    /// نحوه برخورد با یک سرعتگیر
    /// </summary>
    public override void Interact()
    {
       
    }

    private void Start()
    {
        NormalBump = new BumpPart[MyLineManager.MyLine.Length - 1];
        lk = new bool[MyLineManager.MyLine.Length];


        for (int i = 0; i < MyLineManager.MyLine.Length - 1; i++)
        {
            NormalBump[i] = Instantiate(BumpNormalPrefab).GetComponent<BumpPart>();
            NormalBump[i].MyTransform.parent = MyTransform;
            NormalBump[i].MyBump = this;
            NormalBump[i].OnEnter += Bump_OnEnter;
        }

        SorakhBump = Instantiate(BumpSorakhPrefab).GetComponent<BumpPart>();
        SorakhBump.MyTransform.parent = MyTransform;
        SorakhBump.MyBump = this;


        for (int i = 0; i < NormalBump.Length; i++)
        {
            NormalBump[i].MyTransform.localPosition = new Vector3(0, 0, 0);
        }
        SorakhBump.MyTransform.localPosition = new Vector3(0, 0, 0);

    }

    private void Bump_OnEnter(int obj)
    {
        
    }

    private void OnEnable()
    {
        // Unity calls OnEnable before Start, so on the first enable the 0.5 s delay lets Start
        // create the parts before S uses them.
        Invoke("S", 0.5f);
    }

    private void S()
    {

        if (MyLineManager != null)
        {
            for (int i = 0; i < NormalBump.Length; i++)
            {
                NormalBump[i].MyTransform.localPosition = new Vector3(0, 0, 0);
            }
            SorakhBump.MyTransform.localPosition = new Vector3(0, 0, 0);

            for (int i = 0; i < lk.Length; i++)
            {
                lk[i] = false;
            }

            // The Sorakh lane is chosen first, and then each normal part takes one of the lanes
            // that are still free.
            int sorakhNumber = Random.Range(0, MyLineManager.MyLine.Length);
            lk[sorakhNumber] = true;
            SorakhBump.SetPos(sorakhNumber);

            for (int i = 0; i < NormalBump.Length; i++)
            {
                NormalBump[i].SetPos(GiveNumber());
            }
        }
    }

    public int GiveNumber()
    {
        // Keeps drawing random lanes until it finds a free one. The loop ends only while lk still
        // has a false entry, which holds because the number of parts equals the number of lanes.
        int x = Random.Range(0, lk.Length);

        while (lk[x] == true)
        {
            x = Random.Range(0, lk.Length);
        }
        lk[x] = true;
        return x;
    }
    #endregion behavior
}

public class BumpPart : MonoBehaviour
{
    public Bump MyBump;

    public Transform MyTransform;

    public int id;

    public bool Sorakh;
    public event System.Action<int> OnEnter;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {

            CoreManager.Instance.CarOnBump(Sorakh);
        }
    }



    public void SetPos(int n)
    {
        id = n;
        var t = MyTransform.position;
        // Height is fixed at 0.03, and x is set in world space after the parent-relative position
        // has been reset to zero.
        t.y = 0.03f;
        t.x = MyBump.MyLineManager.MyLine[n].X;
        MyTransform.position = t;
    }
}
