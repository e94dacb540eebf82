using UnityEngine;

public class CountryChooser : MonoBehaviour {
	
	public MainMenu mainMenuController;

	private float minDragDist = 1;
	private int curFixedPosition;
	private Vector3 start;
	private Vector3 prev;
	private bool isDraging;
	private float koef3d;
	private Vector3 position;
	
	// Use this for initialization
	void Start () {
		// World units per screen pixel for an orthographic camera, e.g. size 5 at 1000px height
		// gives 0.01.
		koef3d = Camera.main.orthographicSize*2/Screen.height;
		position = transform.position;
	}
	
	void OnMouseDown()
	{
		isDraging = true;
		start = prev = Input.mousePosition;
		
		print("OnMouseDown");
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonUp(0) && isDraging)
		{			
			isDraging = false;
			// Drag distance is measured in world units by scaling pixels with koef3d.
			if(Vector3.Distance(start, Input.mousePosition) * koef3d > minDragDist)
			{
				// A drag to the left brings the next country, to the right the one before.
				curFixedPosition = Mathf.Clamp(curFixedPosition + (Input.mousePosition.x < start.x ? 1 : -1), 0, GetComponent<CountriesList>().list.Length - 1);
			}
			Snap();
		}
		
		if(isDraging)
		{
			// Moves the object with the pointer, converting the pixel delta to world units.
			transform.position += (prev - Input.mousePosition) * -koef3d;
			prev = Input.mousePosition;
		}
	}
	
	void Snap()
	{
		// Moves the list so that the chosen button stands where the first one stood at rest.
		CountryBtn[] list = GetComponent<CountriesList>().list;
		iTween.MoveTo(gameObject, position - (list[curFixedPosition].transform.position - list[0].transform.position), 0.3f);
	}
}
