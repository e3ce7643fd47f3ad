/*
 * A popup describes a map at a given screen position and shows either an enter button or a
 * minimum-class error for the given car class. Opening while another map is shown caches the new
 * request and plays the hide animation. OnEndFadeAnimation, run when that animation ends, then
 * opens the cached map. Requesting the map already shown closes the popup instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotifPage : MonoBehaviour {

    public GameObject MyGameObject;
    public MapSelectPage MyMapSelectPage;

    public RectTransform MyRectTransform;
    public Animator MyAnimator;

    public Text TitleText;
    public Text DesxText;
    public Text ErrorNotifText;

    public GameObject EnterButtonObj;
    public GameObject ErrorTextObj;

    public GameObject BackObj;

    private bool _isActive = false;
    private MapManager.Map _catchMap = null;
    private Vector2 _catchPos = Vector2.zero;
    private int _catchCarNumberClass = 0;

    private MapManager.Map showedMap = null;

    public void Reset()
    {
        MyGameObject.SetActive(false);
        _isActive = false;
        showedMap = null;
        _catchMap = null;
    }

    public void Active(MapManager.Map map, Vector2 pos,int carNumberClass)
    {
        // A popup that is already open is never redrawn directly. It is either closed or made to
        // fade before showing the new map.
        if (_isActive)
        {
            if (showedMap == map)
            {
                OnCloseClick();
            }
            else
            {
                _catchCarNumberClass = carNumberClass;
                _catchMap = map;
                _catchPos = pos;
                // Clearing _isActive makes the replay from OnEndFadeAnimation take the opening
                // branch.
                _isActive = false;
                MyAnimator.SetBool("Show", false);
            }
        }
        else
        {
            BackObj.SetActive(true);
            MyGameObject.SetActive(true);
            showedMap = map;
            // The cache is cleared so the end of this popup's next fade only hides it and does not
            // reopen a map.
            _catchMap = null;
            _catchPos = Vector2.zero;
            _isActive = true;
            // The title's digits are converted to PersianIndic, while the description's digits are
            // left unchanged.
            TitleText.text = RTLService.RTL.GetText(map.FarsiTitle, RTLService.RTL.NumberFormat.PersianIndic,false,0);
            DesxText.text = RTLService.RTL.GetText(map.FarsiDesc, RTLService.RTL.NumberFormat.NotReplace, false, 40);

            MyRectTransform.anchoredPosition = pos;
            Debug.Log(map.CarIsAvailble(carNumberClass));
            if (map.CarIsAvailble(carNumberClass) )
            {
                EnterButtonObj.SetActive(true);
                ErrorTextObj.SetActive(false);
            }
            else
            {
                EnterButtonObj.SetActive(false);
                ErrorTextObj.SetActive(true);
                // The error text inserts the map's MinClass into its placeholder.
                ErrorNotifText.text = "ﻦﯿﺷﺎﻣ ﺪﯾﺎﺑ ﺩﻭﺭﻭ ىﺍﺮﺑ" + System.Environment.NewLine + "ﺪﺷﺎﺑ ﺮﺗﻻﺎﺑ ﺎﯾ * ﺱﻼﻛ ﺭﺩ".Replace("*", map.MinClass.ToString());
            }

            MyAnimator.SetBool("Show", true);
        }
    }

    /// <summary>
    /// Must run at the end of the hide animation. It hides the popup and reopens any cached map
    /// with its stored position and class.
    /// </summary>
    public void OnEndFadeAnimation()
    {
        showedMap = null;
        BackObj.SetActive(false);
        MyGameObject.SetActive(false);
        if (_catchMap != null)
        {
            Active(_catchMap, _catchPos,_catchCarNumberClass);
        }
    }

    /// <summary>
    /// Closing leaves the cache empty, so the fade's end only hides the popup.
    /// </summary>
    public void OnCloseClick()
    {
        _isActive = false;
        MyAnimator.SetBool("Show", false);
    }

    /// <summary>
    /// Hides the popup at once without the animation and hands the selection to the map select
    /// page.
    /// </summary>
    public void OnMapSelectClick()
    {
        MyGameObject.SetActive(false);
        MyMapSelectPage.OnSelectClick();
    }
}
