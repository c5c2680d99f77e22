/*
 * When Blink is set, flashes the panel on and off in thirds of a second, then hides it and clears
 * Blink.
 */
using UnityEngine;

public class GoScript : MonoBehaviour {
	
	public UIPanel Panel;
	public float BlinkTimer;
	public bool Blink;
	
	public virtual void Update ()
	{
		if (Blink)
		{
			BlinkTimer += Time.deltaTime;
			if (this.BlinkTimer < 0.33333f)
				this.Panel.alpha = 1;
			else if (BlinkTimer < 0.66666f)
				this.Panel.alpha = 0;
			else if (BlinkTimer < 1)
				this.Panel.alpha = 1;
			else if (BlinkTimer < 1.33333f)
				this.Panel.alpha = 0;
			else if (BlinkTimer < 1.66666f)
				this.Panel.alpha = 1;
			else if (BlinkTimer < 2)
				{
					// The first frame past about 1.67 s hides the panel and resets the timer, so
					// the next Blink starts from the beginning.
					this.Panel.alpha = 0;
					BlinkTimer = 0;
					this.Blink = false;
				}
		}
	}
	
	public virtual void Main ()
	{
	}
}
