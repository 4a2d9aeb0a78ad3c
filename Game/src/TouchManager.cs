/*
 * Each frame, writes the name of the 2D collider under every newly begun touch into a debug label.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchManager : MonoBehaviour
{
	public Text debugLabel;

	void Update()
	{
		RaycastHit2D hit = new RaycastHit2D();
        for(int i = 0; i < Input.touchCount; i ++ )
        {
	        // Only a touch's first frame is tested; a raycast with a zero direction checks just
	        // the point under the finger.
	        if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
	        {
		        // Construct a ray from the current touch coordinates
		        hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position), Vector2.zero);
		        // When several touches begin in the same frame, the last one that hits a collider
		        // sets the label.
		        if (hit.collider != null)
		        {
			        debugLabel.text = hit.transform.gameObject.name;
		        }
	        }
        }
	}
}
