/*
 * A panel listing second-hand cars from DataBase. Each enable builds one AgahiButton per car in
 * two columns and each disable destroys them, so the list is rebuilt on every showing. Clicking an
 * entry opens MyParent's visit view for that car.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rozname : MonoBehaviour {

    public RectTransform MyTransfrom;
    public StoreCarShop MyParent;
    public Animator MyAnimator;
    public GameObject MyGameObject;
    public Text DateText, DateDayWeekText;
    public Vector2[] ButtonPosVector;
    public AgahiButton Prefab;

    public AgahiButton[] AgahiButtons;

    public void Hide()
    {
        MyAnimator.SetBool("Show",false);
    }

    public void Deactive()
    {
        MyGameObject.SetActive(false);
    }

    void OnEnable()
    {
        AgahiButtons = new AgahiButton[DataBase.Instance.SecondHandCars.Length];

        // The returned string is shown at once, and the callback overwrites DateText whenever it
        // delivers a time.
        DateText.text = MainManager.Instance.MyPersianTime.GetTime(t =>
        {
            DateText.text = t;
        });

        for (int i = 0; i < DataBase.Instance.SecondHandCars.Length; i++)
        {
            // Even indices go in the column at x 172 and odd ones at x -152, two per row, 244
            // units apart; indices 2 and 3 both sit at y -350.
            if (i % 2 == 0)
            {
                AgahiButtons[i] = Instantiate(Prefab);
                // Assigning parent keeps the world transform, so position, size, scale and
                // rotation are set after it.
                AgahiButtons[i].MyRect.parent = MyTransfrom;
                AgahiButtons[i].MyRect.anchoredPosition = new Vector2(172, -106 + (i * -122));
                AgahiButtons[i].MyRect.sizeDelta = new Vector2(307, 191);
                AgahiButtons[i].MyRect.localScale = new Vector3(1, 1, 1);
                AgahiButtons[i].MyRect.localRotation = new Quaternion(0, 0, 0, 1);
            }
            else
            {
                AgahiButtons[i] = Instantiate(Prefab);
                AgahiButtons[i].MyRect.parent = MyTransfrom;
                AgahiButtons[i].MyRect.anchoredPosition = new Vector2(-152, -106 + ((i-1) * -122));
                AgahiButtons[i].MyRect.sizeDelta = new Vector2(307, 191);
                AgahiButtons[i].MyRect.localScale = new Vector3(1, 1, 1);
                AgahiButtons[i].MyRect.localRotation = new Quaternion(0, 0, 0, 1);
            }

            AgahiButtons[i].Init(i,this);
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < AgahiButtons.Length; i++)
        {
            Destroy(AgahiButtons[i].gameObject);
        }
    }

    #region Event_Listener
    /// <summary>
    /// The id is the car's index in SecondHandCars, as given to each button's Init.
    /// </summary>
    public void OnAgahiClick(int id)
    {
        MyParent.ShowVisitSystemCar(DataBase.Instance.SecondHandCars[id],id);
    }
    #endregion
}
