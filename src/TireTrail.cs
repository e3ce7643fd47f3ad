/*
 * Lays tire marks from a fixed pool of quads. Start instantiates Numbers copies of QuadPrefab and
 * hides them. Each MakeTireTrail call places the quad at ring index a once the car's first
 * differential wheel has moved more than D past the last mark. Quads are reused in ring order, so
 * at most Numbers marks exist at once.
 */
using UnityEngine;

public class TireTrail : MonoBehaviour
{    
    public float LastMakePositionEnd ;
    public GameObject QuadPrefab;
    public TireTrailQuad[] Quads;
    public int Numbers = 30;
    public float D;
    public int a;

	void Start ()
    {
	    // Numbers is read only here, so changing it after Start does not resize the pool.
	    Quads=new TireTrailQuad[Numbers];
        for (int i = 0; i < Numbers; i++)
        {
           Quads[i]= Instantiate(QuadPrefab).GetComponent<TireTrailQuad>();
           Quads[i].MyGameObject.SetActive(false);
        }
        a = 0;
	}

    public void MakeTireTrail()
    {
        // For example, with LastMakePositionEnd 10 and D 0.5, a mark is placed only once the
        // wheel's z exceeds 10.5.
        if(CarControler.Instance.CarWheelDiffrencial[0].position.z > (LastMakePositionEnd+D))
        {
            Quads[a].Activate(new Vector3(CarControler.Instance.CarTransform.position.x, 0.02f, CarControler.Instance.CarWheelDiffrencial[0].position.z));
            LastMakePositionEnd = Quads[a].MyTransform.position.z;           
        }
        // a advances on every call, even when no quad was placed; with 30 quads it wraps from 29
        // back to 0.
        if (a < Numbers - 1)
        {
            a++;
        }
        else
        {
            a = 0;
        }
    }
}

public class TireTrailQuad : MonoBehaviour
{
    public GameObject MyGameObject;    
    public Transform MyTransform;
    public Transform End;

    public void Activate(Vector3 Pos)
    {
        MyGameObject.SetActive(true);
        MyTransform.position = Pos;
    }

    public void Deactive()
    {

    }
}
