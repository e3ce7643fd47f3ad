/*
 * Profile panel exposed through a static Instance that is set in Awake. It shows the current
 * driver's sprite, the user's name and the nickname title. Refresh runs on Start and again on each
 * Show, so the displayed data is current whenever the panel opens. ChangeUserName activates and
 * animates the username page.
 */
using UnityEngine;
using UnityEngine.UI;

public class Avatar : MonoBehaviour
{

    #region Proprties
    public static Avatar Instance
    {
        get
        {
            return _refrence;
        }
    }
    #endregion

    #region Messages
    private void Awake()
    {
        _refrence = this;
    }


    void OnDisable()
    {
        // Destroys the component held in the static reference, which is this one unless a later
        // Awake replaced it.
        Destroy(_refrence);
    }

    private void Start()
    {
        MyChangeUsername.MyGameObject.SetActive(false);
        Refresh();
    }




    #endregion

    private void Refresh()
    {
        // The sprite is looked up by the current driver id, so that id must be a valid index into
        // Drivers.
        AvatarImg.sprite = DataBase.Instance.Drivers[DataBase.Instance.CurrentDriverId].DefultSprite;
        NameText.text = UserManager.Instance.GiveMeFarsiName();
        NickNameText.text = NickNameSettings.Instance.CurrentNickname.title;
    }


    public void Show()
    {
        MyAnimator.SetBool("Show", true);
        Refresh();
    }
    public void Hide()
    {
        MyAnimator.SetBool("Show", false);
    }


    public void ChangeUserName()
    {
        MyChangeUsername.MyGameObject.SetActive(true);
        MyChangeUsername.MyAnimator.SetBool("Show", true);
        MyChangeUsername.MyImageBack.color = UserNAMEbACKcOLOR;
    }

    public Color UserNAMEbACKcOLOR;

    #region InspectorSetting
    public Animator MyAnimator;
    public Image AvatarImg;
    public Text NameText;
    public Text NickNameText;
    public LoginPageMenu MyChangeUsername;
    #endregion

    #region Variables

    private static Avatar _refrence = null;

    #endregion

}
