/*
 * Scene-wide popup registered as Instance in Awake. Active sets the page's sprite and name text,
 * then shows the page; disabling the component destroys the registered instance.
 */
using UnityEngine;

using UnityEngine.UI;


public class ShowThingsSystem : MonoBehaviour
{

    static ShowThingsSystem _refrence = null;
    public static ShowThingsSystem Instance
    {
        get { return _refrence; }
    }
    void Awake()
    {
        _refrence = this;
    }

    void OnDisable()
    {
        Destroy(_refrence);
    }


        public Image Image;
        public Text Name;
        public GameObject Page;

        public void Active(Sprite sprite ,string name)
        {
                Image.sprite = sprite;
                Name.text = name;
                Page.SetActive(true);
        }
    
}
