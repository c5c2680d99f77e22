/*
 * Destroys its object on its third Update unless Scythe is set, which keeps it alive.
 */
using UnityEngine;

[System.Serializable]
public class HitboxScript : MonoBehaviour {
	
	int Lifetime;
	
	public bool Launcher;
	public bool Knocker;
	public bool Scythe;

	// Update is called once per frame
	public virtual void  Update (){
		if (!Scythe)
		{
			if (Lifetime > 1)
				Destroy(gameObject);
			Lifetime++;
		}
	}
	public static void Main (){
	}
}
