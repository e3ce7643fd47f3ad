/*
 * Steps the RawImage through the textures every 0.1 seconds and wraps to the first; with three
 * textures it shows 1, 2, 0, 1 and so on.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoviePlayBackTest : MonoBehaviour {

	public Texture[] m;

	public RawImage r;

	private int n = 0;




	// Use this for initialization
	void Start () {
		Invoke ("Change", 0.1f);
	}
	

	public void Change(){
		if (n < m.Length-1) {
			n++;
		}else{
			n = 0;
		}
		
		r.texture = m [n];
		Invoke ("Change",0.1f);
	}
}
