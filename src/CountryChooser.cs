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
	}
}
