/*
 * Debug spawner. Pressing space creates ten soul copies at this object's position.
 */
using UnityEngine;

public class SoulTest : MonoBehaviour 
{
	public GameObject Soul;
	

	// Update is called once per frame
	public void Update () 
	{
		if(Input.GetKeyDown("space"))
		{
			// All copies start at the same point. Each one picks its own random drift in Start, so
			// they spread apart.
			Instantiate(Soul, transform.position, Quaternion.identity);
			Instantiate(Soul, transform.position, Quaternion.identity);
			Instantiate(Soul, transform.position, Quaternion.identity);
			Instantiate(Soul, transform.position, Quaternion.identity);
			Instantiate(Soul, transform.position, Quaternion.identity);
			Instantiate(Soul, transform.position, Quaternion.identity);
			Instantiate(Soul, transform.position, Quaternion.identity);
			Instantiate(Soul, transform.position, Quaternion.identity);
			Instantiate(Soul, transform.position, Quaternion.identity);
			Instantiate(Soul, transform.position, Quaternion.identity);
		}
	}
}
