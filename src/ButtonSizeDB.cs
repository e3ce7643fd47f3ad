/*
 * Holds a set of RectTransforms and serializable ButtonRect records. The Set context-menu command
 * gives MyButtons one slot per RectTransform, and each new slot starts as null.
 */
using UnityEngine;

public class ButtonSizeDB : MonoBehaviour {
    public RectTransform[] MyRects;
    public ButtonRect[] MyButtons;


    [ContextMenu("Set")]
    public void Set() {
        MyButtons = new ButtonRect[MyRects.Length];

        for (int i = 0; i < MyButtons.Length; i++) { 
        
        }
    
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Size and anchor data for one button, stored as pairs of values.
    /// </summary>
    [System.Serializable]
    public class ButtonRect { 
        public string Name;
        public int id;
        public Vector2 LeftRight;
        public Vector2 TopDown;
        public Vector2 Anchors;
    }

}
