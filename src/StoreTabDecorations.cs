/*
 * Swipeable carousel of five decoration items. OnEnable spawns one part per decoration type at
 * Poses 0 to 4, and OnDisable destroys them. Dragging moves ContentRect directly, and a release
 * snaps SelectedNumber to the nearest position. Update eases the content toward that position and
 * highlights the matching toggle. The arrow buttons step the selection and are disabled at either
 * end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StoreTabDecorations : StoreTab
{
		
		public Text NumberText;
		public Toggle[] Toggles;
		public RectTransform[] TogglesTransform;

		/// <summary>
		/// Content moves this many pixels per pixel of drag.
		/// </summary>
		public float RatioTouch=2;
		public DecorationsPart Prefab;

		public Sprite BuyAllSprite;

		public void Purchase(DataBase.DecorationsType type)
		{
				switch (type) {
				case DataBase.DecorationsType.ChairCover:
						break;
				case DataBase.DecorationsType.Radio:
						break;
				case DataBase.DecorationsType.Bogir:
						break;
				case DataBase.DecorationsType.Mirror:
						break;
				case DataBase.DecorationsType.Farmon:
						break;
				}
		}


		public DecorationsPart[] Part;
		public RectTransform ContentRect;
		public RectTransform[] Poses;
		public int SelectedNumber;

		void OnEnable()
		{
				Part = new DecorationsPart[5];

				Part [0] = Instantiate (Prefab)
						.Active (DataBase.DecorationsType.Bogir, this, Poses [0]);
				Part [1] = Instantiate (Prefab)
						.Active (DataBase.DecorationsType.ChairCover, this, Poses [1]);
				Part [2] = Instantiate (Prefab)
						.Active (DataBase.DecorationsType.Farmon, this, Poses [2]);
				Part [3] = Instantiate (Prefab)
						.Active (DataBase.DecorationsType.Mirror, this, Poses [3]);
				Part [4] = Instantiate (Prefab)
						.Active (DataBase.DecorationsType.Radio, this, Poses [4]);
		}

		void OnDisable()
		{
				for (int i = 0; i < Part.Length; i++) {
						if (Part [i] != null)
								Destroy (Part [i].gameObject);
				}




		}



		void Start()
		{
				StoreScene.Instance.TapLoaded (this);
				CheckInteractive ();
		}

		/// <summary>
		/// An item is centred when content x equals minus its position's x, so each distance is
		/// |content.x + pose.x|, and the first smallest distance wins. With content at -250 and
		/// poses at 0, 200 and 400, the distances are 250, 50 and 150, so item 1 is selected.
		/// </summary>
		public void Search()
		{

				float[] a =new float[Poses.Length];
				for (int i = 0; i < a.Length; i++) {
						a [i] = Mathf.Abs(ContentRect.anchoredPosition.x - (-Poses [i].anchoredPosition.x));
				}
				float max = Mathf.Min (a);
				int Selected=0;
				for (int i = 0; i < a.Length; i++) {
						if(max == a[i])
						{
								Selected = i;
								break;
						}
				}

				Debug.Log (Selected);
				SelectedNumber = Selected;


		}
		Vector3 P;
		bool _touched;
		/// <summary>
		/// Records the start point so each drag step uses only the movement since the last event.
		/// </summary>
		public void PointerDown(BaseEventData data)
		{

				P = ((PointerEventData)data).position;
				CheckInteractive ();
		}

		public void PointerUp(BaseEventData data)
		{

				Search ();
				_touched = false;
				CheckInteractive ();
		}

		/// <summary>
		/// _touched stops Update from snapping while the finger is down. With RatioTouch 2, a
		/// 10-pixel move shifts the content 20 pixels.
		/// </summary>
		public void PointerDrag(BaseEventData data)
		{
				_touched = true;
				Vector3 p1 = ((PointerEventData)data).position;
				Vector2 a1 = ContentRect.anchoredPosition;
				a1.x += (p1.x - P.x) * RatioTouch;
				ContentRect.anchoredPosition = a1;
				P = ((PointerEventData)data).position;
				CheckInteractive ();
		}

		public UnityEngine.UI.Button RightArrowButton;
		public UnityEngine.UI.Button LeftArrowButton;
		/// <summary>
		/// Toggles and TogglesTransform are indexed together, so they need matching lengths.
		/// </summary>
		void Update()
		{

				for (int i = 0; i < Toggles.Length; i++) {
						if (SelectedNumber == i) {
								Toggles [i].isOn = true;
								TogglesTransform [i].localScale = new Vector3 (1.5f,1.5f,1.5f);
						}
						else
						{
								Toggles [i].isOn = false;
								TogglesTransform [i].localScale = new Vector3 (1,1,1);
						}
				}

				if(!_touched)
				{

						Vector2 a = ContentRect.anchoredPosition;
						// Each frame, the content covers a share of the remaining gap equal to 6
						// times the frame time, so it slows down near the target.
						a.x = Mathf.Lerp (a.x, -Poses [SelectedNumber].anchoredPosition.x, Time.deltaTime*6);
						ContentRect.anchoredPosition = a;
				}
		}

		public void Right()
		{
				if(SelectedNumber <Poses.Length-1)
				SelectedNumber++;
				CheckInteractive ();
		}

		public void Left()
		{
				if(SelectedNumber >0)
				SelectedNumber--;
				CheckInteractive ();
		}

		public void CheckInteractive()
		{

				if (SelectedNumber == Poses.Length - 1) {

						RightArrowButton.interactable = false;
				} else {
						RightArrowButton.interactable = true;
				}
					
				if (SelectedNumber == 0) {
						LeftArrowButton.interactable = false;
				} else {
						LeftArrowButton.interactable = true;
				}


		}







}
