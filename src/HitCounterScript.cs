/*
 * Shows a combo hit count on a panel. A caller sets Hits and calls UpdateText, which snaps the
 * panel visible and enlarged and resets Timer. Update advances Timer each frame: past 1 second the
 * panel drifts up and fades, and past 5 seconds Hits is folded into MaxCombo and cleared.
 */
using UnityEngine;

[System.Serializable]
public class HitCounterScript : MonoBehaviour {

	public UILabel NumberLabel;
	public UIPanel Panel;
	public float Timer;

	public int MaxCombo;
	public int Hits;

	// Use this for initialization
	public virtual void  Start (){
		
		Panel.alpha = 0;
	
	}

	// Update is called once per frame
	public virtual void  Update (){
		if (Timer > 1)
		{
			transform.localPosition = new Vector3(transform.localPosition.x, (transform.localPosition.y+ Time.deltaTime * 0.01f), transform.localPosition.z);
			// Alpha falls by 0.2 per second, so it has only dropped to about 0.2 when Hits resets
			// at 5 seconds.
			Panel.alpha -= Time.deltaTime / 5;
		}
		// This runs every frame while Timer stays above 5, not just once.
		if (Timer > 5)
		{
			if (Hits > MaxCombo)
				MaxCombo = Hits;
			Hits = 0;
		}
		Timer += Time.deltaTime;
		
		// Scale eases back to 1 and green and blue ease toward 0, so the white flash from
		// UpdateText turns red.
		NumberLabel.transform.localScale = Vector3.Lerp(NumberLabel.transform.localScale, new Vector3(1,1,1), Time.deltaTime * 10);
		
		NumberLabel.color = new Color(NumberLabel.color.r, Mathf.Lerp(NumberLabel.color.g, 0, Time.deltaTime * 10), Mathf.Lerp(NumberLabel.color.b, 0, Time.deltaTime * 10), NumberLabel.color.a);
	}
	
	public virtual void  UpdateText (){
		// A single hit leaves the display unchanged but still restarts Timer.
		if (Hits > 1)
		{
			NumberLabel.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
			NumberLabel.color = new Color(1,1,1,1);
			NumberLabel.text = string.Empty + Hits;
			
			transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
			
			Panel.alpha = 1;
		}
		Timer = 0;
	}
	public static void Main (){
	}
}
