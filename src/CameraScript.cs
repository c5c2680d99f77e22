/*
 * Each frame after movement, the camera eases toward the player and keeps its x position 4.5 units
 * inside the player's LeftLimit and RightLimit. It eases z to a distance set by the scroll wheel
 * and y to a height derived from that distance. It also reads keys to toggle post effects, pause,
 * quit and swap scenes. When Clear is set, it instead eases to a close offset and levels its
 * pitch. While Intro is set it does nothing.
 */
using UnityEngine;
[System.Serializable]
public class CameraScript : MonoBehaviour {

	public PlayerScript Player;
	public float Y;
	public float Z;
	public Tonemapping TonemappingScript;
	public SSAOEffectDepthCutoff SSAOScript;
	public BloomAndLensFlares BloomScript;
	public DesaturateEffect DesaturationScript;
	public AntialiasingAsPostEffect AntialiasingScript;
	public bool Clear=false;
	public bool Intro = false;
	
	public virtual void Start(){
	
		// Needs an object named "Player" carrying PlayerScript, since every later frame reads its
		// limits and position.
		Player = (PlayerScript)GameObject.Find("Player").GetComponent(typeof(PlayerScript));
	
	}
	
	public virtual void LateUpdate(){
		
		if(!Intro){
		
			if(!Clear){
				Vector3 CameraPosition = transform.position;
				// t = deltaTime*10 closes part of the gap each frame, about a sixth at 60 fps,
				// which gives a smoothed follow.
				CameraPosition.x = Mathf.Lerp(transform.position.x, Player.transform.position.x ,Time.deltaTime*10);
				transform.position = CameraPosition;
				// The clamp runs after the lerp, so the view never passes 4.5 units inside either
				// limit even when the player stands at the edge.
				if(transform.position.x>Player.RightLimit-4.5f){
					CameraPosition = transform.position;
					CameraPosition.x = Player.RightLimit-4.5f;
					transform.position = CameraPosition;
				}
				else if(transform.position.x<Player.LeftLimit+4.5f){
					CameraPosition = transform.position;
					CameraPosition.x = Player.LeftLimit+4.5f;
					transform.position = CameraPosition;
				}
				
				// Z stays between 2 and 5 units behind the player.
				Z -= Input.GetAxis("Mouse ScrollWheel");
				if(Z>5)Z=5;
				if(Z<2)Z=2;
				CameraPosition = transform.position;
				CameraPosition.z = Mathf.Lerp(transform.position.z, Player.transform.position.z-Z ,Time.deltaTime*10);
				transform.position = CameraPosition;
				// Z=2 gives Y=1.5 and Z=5 gives Y=2.5, so the camera rises as it pulls back.
				Y= 1.5f+(Z-2)/3;
				CameraPosition = transform.position;
				CameraPosition.y = Mathf.Lerp(transform.position.y, Player.transform.position.y+Y ,Time.deltaTime*10);
				transform.position = CameraPosition;
				
				if(Input.GetKeyDown("0")){
					// All five effects follow the tonemapping state, so they switch together.
					if(TonemappingScript.enabled){
						TonemappingScript.enabled = false;
						SSAOScript.enabled = false;
						BloomScript.enabled = false;
						DesaturationScript.enabled = false;
						AntialiasingScript.enabled = false;	
					}
					else{
						TonemappingScript.enabled = true;
						SSAOScript.enabled = true;
						BloomScript.enabled = true;
						DesaturationScript.enabled = true;
						AntialiasingScript.enabled = true;	
					}
				}
					
					
				
				
				// At timeScale 0, deltaTime is 0, so the follow lerps freeze while paused.
				if(Input.GetButtonDown("Start"))
					if(Time.timeScale!=0) Time.timeScale=0;
					else Time.timeScale=1;
				
				if(Input.GetKeyDown("escape"))Application.Quit();
				if(Input.GetKeyDown("r")){
				}
				if(Input.GetKeyDown("l")){
					
					if(Application.loadedLevelName=="Demo Scene")Application.LoadLevel("Low-End Scene");
					else Application.LoadLevel("Demo Scene");
				}
				
				
			}
			else{
				// Close-up target offset is 0.75 right, 1 up and 2.5 behind the player.
				transform.position = Vector3.Lerp(transform.position,new Vector3(Player.transform.position.x+0.75f, Player.transform.position.y + 1, Player.transform.position.z-2.5f),Time.deltaTime*5);
				Vector3 CameraAngles = transform.eulerAngles;
				CameraAngles.x = Mathf.Lerp(transform.eulerAngles.x, 0 ,Time.deltaTime*5);
				transform.eulerAngles = CameraAngles;
				
			}
		}
		
	}
	
	public virtual void Main(){}

}
