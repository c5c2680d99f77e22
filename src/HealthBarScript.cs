/*
 * Shows health as the bar's x scale, with Health clamped at 0 so the bar cannot flip, and moves
 * the bar's parent to local y 0.
 */
using UnityEngine;

public class HealthBarScript : MonoBehaviour {
	//Values
	public float MaxHealth;
	public float Health;
	
	public virtual void Start ()
	{
		this.Health = MaxHealth;
	}
	
	public virtual void UpdateBar ()
	{
		Vector3 HUDPosition = this.transform.parent.localPosition;
		HUDPosition.y = 0;
		this.transform.parent.localPosition = HUDPosition;
		if (this.Health < 0)
			this.Health = 0;
		Vector3 BarScale = this.transform.localScale;
		// For example, a Health of 30 with a MaxHealth of 100 gives an x scale of 0.3.
		BarScale.x = this.Health / this.MaxHealth;
		this.transform.localScale = BarScale;
	}
	
	public virtual void Main ()
	{
	}
}
