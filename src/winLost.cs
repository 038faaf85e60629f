/*
 * Counts down a time limit shown on this object's GUIText and, when it reaches zero, compares the
 * score parsed from the scores text with the current scene's target to choose a win or a loss
 * ending. On a win it shows the win texture and buttons, and records progress in PlayerPrefs. It
 * also plays one random win clip and starts Destroying, which removes the container's children one
 * by one and then disables this component. On a loss it reveals the glass, frees the container's
 * children to fall, starts afterGlassBrake for the loss screen, and disables itself at once.
 * playOnce keeps the sound and coroutine from restarting while the zero second lasts.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class winLost : MonoBehaviour {
	
	public GUIText scores;
	public GUITexture winText;
	public GameObject container;
	public GameObject particle;
	public GameObject glass;
	public GameObject bubblefilter;
	public GUITexture winText2;
	public GameObject nextlevel;
	public GameObject restart;
	public GameObject backtomenu;
	public Texture LostPicture;
	/// <summary>
	/// Reassigned every frame from the scene index, so values typed in the Inspector are
	/// overwritten.
	/// </summary>
	private int levelTimer;
	/// <summary>
	/// Seconds accumulated only while Update runs, so time stops counting once this component is
	/// disabled.
	/// </summary>
	private float reactionTime = 0f;
	public int maxLevelScore;
	public int counterScore;
	public GameObject explosion;
	public GameObject winEffect;
	
	public AudioClip winSound;
	public AudioClip winSound2;
	public AudioClip lostSound;
	public AudioClip lostSound2;
	
	public bool playOnce;
	
	public bool testApp;
	
	void Start () {
		
		nextlevel.SetActive(false);
		restart.SetActive(false);
		backtomenu.SetActive(false);
		
		playOnce = false;
		
	}

	// Update is called once per frame
	void Update () {
		
		// Escape is checked before anything else, so it works even after the round has ended.
		if (Input.GetKeyUp(KeyCode.Escape)) Application.LoadLevelAsync(16);	
		
		reactionTime += Time.deltaTime;
		
		// Whole elapsed seconds, for example reactionTime 12.7 gives 12, and a 100-second level
		// shows 88.
		float hittime = Mathf.Floor(reactionTime);
		
		
		// Scene indexes not listed here leave both fields at their previous values.
		if (Application.loadedLevel == 1){ 
		
			levelTimer = 100;
			maxLevelScore = 2000;
		
		} else if (Application.loadedLevel == 2){ 
		
			levelTimer = 150;
			maxLevelScore = 3000;
			
		}else if (Application.loadedLevel == 3){ 
		
			levelTimer = 170;
			maxLevelScore = 4000;
		
		}else if (Application.loadedLevel == 4){ 
		
			levelTimer = 200;
			maxLevelScore = 4000;
			
		}else if (Application.loadedLevel == 5){ 
		
			levelTimer = 180;
			maxLevelScore = 4000;
			
		}else if (Application.loadedLevel == 6){ 
		
			levelTimer = 170;
			maxLevelScore = 4500;
		
		}else if (Application.loadedLevel == 7){ 
		
			levelTimer = 160;
			maxLevelScore = 5500;
			
		}else if (Application.loadedLevel == 8){ 
		
			levelTimer = 170;
			maxLevelScore = 6000;
		
		}else if (Application.loadedLevel == 9){ 
		
			levelTimer = 160;
			maxLevelScore = 5000;
			
		}else if (Application.loadedLevel == 10){ 
		
			levelTimer = 170;
			maxLevelScore = 5500;
			
		}else if (Application.loadedLevel == 11){ 
		
			levelTimer = 160;
			maxLevelScore = 4000;
			
		}else if (Application.loadedLevel == 12){ 
		
			levelTimer = 150;
			maxLevelScore = 6500;
			
		}else if (Application.loadedLevel == 13){ 
		
			levelTimer = 150;
			maxLevelScore = 3000;
			
		}else if (Application.loadedLevel == 14){ 
		
			levelTimer = 140;
			maxLevelScore = 3000;
			
		} else if (Application.loadedLevel == 15){ 
		
			levelTimer = 900;
			maxLevelScore = 20000;
			
		}
		
		// Test mode overrides every scene with an 18-second timer and a 10-point target.
		if (testApp) {
		
			levelTimer = 18;
			maxLevelScore = 10;
		
		} 
		// The scores text must hold an integer before its first "/", for example "2150/2000" gives
		// 2150; otherwise Substring or int.Parse throws.
		string counterScoreString = scores.guiText.text.Substring(0, scores.guiText.text.IndexOf("/"));
		counterScore = int.Parse(counterScoreString);
			
		// Once the time is past zero the display stays at "0".
		if(levelTimer - hittime >= 0) this.guiText.text = "" + (levelTimer - hittime); else this.guiText.text = "0";
		
	
		
		// This branch runs on every frame of the zeroth second, so the sound and Destroying are
		// guarded by playOnce.
		if (levelTimer - hittime == 0 && counterScore >= maxLevelScore){
			
			winText.guiTexture.enabled = true;
			// Scenes below 15 offer a next level; scene 15 only offers the menu.
			if (Application.loadedLevel < 15){
				nextlevel.SetActive(true);
				// Progress only ever rises: a stored 4 is kept when scene 3 is won.
				if (PlayerPrefs.GetInt("killredlevel") < Application.loadedLevel) PlayerPrefs.SetInt("killredlevel", Application.loadedLevel);
			} else {
				backtomenu.SetActive(true);
			}
			
			// Destroying must start only once, because a second run would process the same
			// children again.
			if (!playOnce) {
				StartCoroutine(Destroying()); 
				// Random.value is in [0, 1], so each clip has an even chance.
				if (UnityEngine.Random.value < 0.5){
				this.audio.PlayOneShot(winSound, 1f);
				playOnce = true;
				} else {
				this.audio.PlayOneShot(winSound2, 1f);
				playOnce = true;
				}
			}
		
			if (winEffect) winEffect.SetActive(true);
			Camera.main.GetComponent<clickdetecting>().enabled = false;
			container.GetComponent<instantiate>().enabled = false;
			
		} else if (levelTimer - hittime == 0 && counterScore < maxLevelScore){
			
			
			// This branch ends by disabling the component, so it runs in a single frame.
			killer.enable = false;
			Camera.main.GetComponent<clickdetecting>().enabled = false;
			
			// The result includes the glass object's own Transform, so its renderer is switched on
			// too.
			Component[] glassParts = glass.GetComponentsInChildren(typeof(Transform)); 
			
			foreach (Transform part in glassParts) {
				Debug.Log("t0-");
        			part.renderer.enabled = true; 
    			}		
		
			glass.SetActive(true);
			bubblefilter.SetActive(false);
			
			this.audio.Play();
			
			
			if (!playOnce) {
				if (UnityEngine.Random.value < 0.5){
				this.audio.PlayOneShot(lostSound, 1f);
				playOnce = true;
				} else {
				this.audio.PlayOneShot(lostSound2, 1f);
				playOnce = true;
				}
			}
		
			
			
			// Coroutines keep running on a disabled component, so the loss screen still appears a
			// second later.
			StartCoroutine(afterGlassBrake());
			
			
			
			// Each child needs a zlock and a Rigidbody; once they are released, the z push lets it
			// leave the play plane.
			foreach (Transform child in container.transform){
				child.gameObject.GetComponent<zlock>().enabled = false;
				child.gameObject.rigidbody.constraints = RigidbodyConstraints.None;
				child.gameObject.rigidbody.AddForce(Vector3.back*10);
			}
			container.GetComponent<instantiate>().enabled = false;
			
			ballsound.volumeUp = true;
			this.enabled = false;
		}
	}
	
	IEnumerator afterGlassBrake(){
		
		yield return new WaitForSeconds(1f);
		
		winText2.guiTexture.texture = LostPicture;
		winText2.guiTexture.enabled = true;
		backtomenu.SetActive(true);
		restart.SetActive(true);
	}
	
	IEnumerator Destroying(){
		
		


				foreach (Transform child in container.transform){
					
					// After the first spawn this field holds the new instance, so each later
					// explosion is cloned from the previous one.
					if(explosion){
						explosion = Instantiate(explosion, child.transform.position, child.transform.rotation) as GameObject;
					}
					
					Destroy(child.gameObject);
					
					// The five colour keys are set to white and written back before cloning, so
					// each spawned particle copy starts with them.
					Color[] modifiedColors = this.particle.GetComponent<ParticleAnimator>().colorAnimation; 
				 
			 
					modifiedColors[0] = Color.white; 
					modifiedColors[1] = Color.white; 
					modifiedColors[2] = Color.white; 
					modifiedColors[3] = Color.white; 
					modifiedColors[4] = Color.white;
					 
					this.particle.GetComponent<ParticleAnimator>().colorAnimation = modifiedColors;
				
					 Instantiate(this.particle, child.transform.position, child.transform.rotation);
					
					
	
					// Children are removed one every 1.5 seconds, for example four children take
					// about six seconds.
					yield return new WaitForSeconds(1.5f);
			
				}
		
			// Disabling stops Update, which freezes the countdown display.
			this.enabled = false;	
		}
			
}
