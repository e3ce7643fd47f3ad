/*
 * Builds a fixed set of EnvironmentObject instances from the EOP prefabs in Awake, parents them
 * under the pool and deactivates them all. GetFreeItem and GetFreeRandom then hand out inactive
 * instances, and the caller is expected to activate them. Being inactive is the only thing that
 * marks an item as free.
 */
using UnityEngine;

public class Pool : MonoBehaviour
{
    private Transform _myTransform;


    public bool RandomCreateMode;
    public int Count;
    public EnvironmentObject[] Items;
    public GameObject[] EOP;
    private bool[] EOPB;

    /// <summary>
    /// Any Items array assigned in the inspector is replaced here with Count new instances.
    /// </summary>
    void Awake()
    {
        _myTransform = transform;
        EOPB = new bool[EOP.Length];

        // Each slot gets a random prefab, so repeats are allowed; instances are named after the
        // pool plus their index.
        if (!RandomCreateMode)
        {
            Items = new EnvironmentObject[Count];

            for (int i = 0; i < Items.Length; i++)
            {
                Items[i] = (Instantiate(EOP[Random.Range(0, EOP.Length)]) as GameObject).GetComponent<EnvironmentObject>();
                Items[i].name = name + i;
                Items[i].MyTransform.parent = _myTransform;
                Items[i].Deactive();
            }
        }else
        {
            // When Count is no larger than the prefab count, each prefab is used at most once and
            // EOPB marks the used ones; Count 3 with 5 prefabs yields three distinct prefabs.
            if(Count <= EOPB.Length)
            {
                Items = new EnvironmentObject[Count];

                for (int i = 0; i < Items.Length; i++)
                {
                    int r = Random.Range(0, EOP.Length);
                    while (EOPB[r])
                        r = Random.Range(0, EOP.Length);

                    Items[i] = (Instantiate(EOP[r]) as GameObject).GetComponent<EnvironmentObject>();
                    Items[i].MyTransform.parent = _myTransform;
                    EOPB[r] = true;
                    Items[i].Deactive();
                }
            }else
            {
                // Otherwise prefabs are cycled in order; Count 5 with 2 prefabs gives prefabs 0,
                // 1, 0, 1, 0.
                Items = new EnvironmentObject[Count];
                int r = 0;

                for (int i = 0; i < Items.Length; i++)
                {
                    Items[i] = (Instantiate(EOP[r]) as GameObject).GetComponent<EnvironmentObject>();
                    r++;
                    if (r == EOP.Length)
                        r = 0;
                    Items[i].MyTransform.parent = _myTransform;
                    Items[i].Deactive();
                }
            }
        }
    }

    /// <summary>
    /// Returns the first inactive item in array order, or null when every item is active.
    /// </summary>
    public EnvironmentObject GetFreeItem()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if (!Items[i].Active)
            {
                return Items[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Makes up to 20 random draws with repeats allowed. It returns null after that even if an
    /// inactive item exists.
    /// </summary>
    public EnvironmentObject GetFreeRandom()
    {
        int count = 0;
        int r = Random.Range(0, Items.Length);

        while (true)
        {
            if (++count > 20)
            {
                Debug.Log(name + "Dont Find ...!");
                return null;
            }

            r = Random.Range(0, Items.Length);

            if (!Items[r].Active)
            {
                return Items[r];
            }
        }
       
    }
}
