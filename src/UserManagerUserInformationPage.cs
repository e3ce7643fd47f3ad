/*
 * Fills the name, level and gender labels from the given strings, then shows the page; Close only
 * hides it.
 */
using UnityEngine;
using UnityEngine.UI;


public class UserManagerUserInformationPage : MonoBehaviour
{
    public GameObject MyGameObject;

    public Text Name;
    public Text Level;
    public Text Gender;

    public void Active(string _name,string _level,string _gender)
    {
        Name.text = _name;
        Level.text = _level;
        Gender.text = _gender;
        MyGameObject.SetActive(true);
    }

    public void Close()
    {
        MyGameObject.SetActive(false);
    }

   
}
