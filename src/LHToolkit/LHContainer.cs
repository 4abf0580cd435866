/*
 * Unity component for a container the player opens or unlocks. Start copies the required tool name
 * from the lock prefab, and trigger events mark the tagged activator as in range. While it is in
 * range, a short tap calls Activate and OnGUI draws captions. On a locked container, Activate
 * checks the activator's inventory through CheckRequiredTool, then spawns the lock prefab and
 * hands control to it. On an unlocked container, it sends the configured messages.
 */
using UnityEngine;

namespace LHToolkit
{
	public class LHContainer : MonoBehaviour {

		/// <summary>
		/// Start, Activate and CheckRequiredTool test its components in the order LHLock,
		/// LHSafeLock, LHBombLock, LHPanelLock, and the first match wins.
		/// </summary>
		public Transform lockObj;									// lock object prefab
		public bool locked = true;									// locked state
		public string lockedCaption = "Locked Door";				// caption to display when container is locked
		public string unlockedCaption = "Open Door";				// caption to display when container is unlocked
		public float captionWidth = 300f;							// caption width
		public float captionHeight = 100f;							// caption height
		public GUISkin guiSkin;										// gui skin to use <=

		public string activatorTag = "Player";	

        public string activateButton = "Fire1";						// activation button <=
		public string activateAnimation = "Take 001";				// animation played on activation

		public float detectDistance = 3f;							// minimum distance to activator
		public float detectAngle = 180f;							// minimum angle (from right) to activator

		/// <summary>
		/// Stays empty when lockObj is unset or has none of the four lock components, and empty
		/// means no tool is needed.
		/// </summary>
		internal string requiredTool = string.Empty;				// required tool to unlock the container
		string controlsType = string.Empty;							// controls type: pc, android and iphone
		internal GameObject activator;								// container's activator
		/// <summary>
		/// Set by trigger enter and exit and by ManualActivate, and cleared by Activate while a
		/// lock is spawned; it gates both tap input and captions.
		/// </summary>
		internal bool activatorDetected;							// activator is detected and can see the lock pick
		public AudioClip soundLocked;								// locked sound <=
		public AudioClip soundActivate;								// activate sound <=

		public ActivateFunctions[] activateFunctions;				// functions to execute on activation	
		public FailFunctions[] failFunctions;                       // functions to execute on failure

		internal int requiredToolIndex;
		internal int index;
		/// <summary>
		/// Time.time when the latest touch began; a touch ending under 0.3 s later counts as a tap,
		/// e.g. begin 5.00, end 5.25 gives 0.25, which activates.
		/// </summary>
		float timeSinceTap;

        public GameObject ControlCanvas;
        public GameObject ControlCanvas2;

		[System.Serializable]
		public class ActivateFunctions
		{
			public Transform Reciever;								// function reciever
			public string FunctionName;								// function name
		}

		[System.Serializable]
		public class FailFunctions
		{
			public Transform reciever;								// function reciever
			public string functionName;								// function name
		}

		// Use this for initialization
		public static int picksLeft = 20;
		public void Start () {
			// set controls type
			controlsType = "android";
			print ("android");

			// search for activator
			activator = GameObject.FindGameObjectWithTag(activatorTag);

			// required tool
			if (lockObj){
				if (lockObj.GetComponent<LHLock>()){
					requiredTool = lockObj.GetComponent<LHLock>().requiredTool;
				}
				else if (lockObj.GetComponent<LHSafeLock>()){
					requiredTool = lockObj.GetComponent<LHSafeLock>().requiredTool;
				}
				else if (lockObj.GetComponent<LHBombLock>()){
					requiredTool = lockObj.GetComponent<LHBombLock>().requiredTool;
				}
				else if (lockObj.GetComponent<LHPanelLock>()){
					requiredTool = lockObj.GetComponent<LHPanelLock>().requiredTool;
				}
			}
		}

		// Update is called once per frame
		public void Update () {

			if (activatorDetected){

				// handle pc and android input
				if (controlsType == "android" || controlsType == "iphone"){
					if(Input.touchCount > 0) {
						if (Input.GetTouch(0).phase == TouchPhase.Began)
							timeSinceTap = Time.time;

						if (Input.GetTouch(0).phase == TouchPhase.Ended && Time.time - timeSinceTap < 0.3f){

								Activate();

						}
				
					}
				}
				else{
					if (!string.IsNullOrEmpty(activateButton)){
						if (Input.GetButtonDown(activateButton)){
							Activate();
						}
					}
					else{
						Activate();
					}
				}
			}
	
		}

		public void OnTriggerEnter(Collider other){
			// Matches by tag only, so any collider with the activator's tag sets detection.
			if (other.tag == activator.tag){
					activatorDetected = true;
			}
		}

		public void OnTriggerExit(Collider other){
			if (other.tag == activator.tag){
					activatorDetected = false;
			}
			
		}

		/// <summary>
		/// Only marks the activator as present; a tap is still needed to call Activate.
		/// </summary>
		public void ManualActivate(){
			activatorDetected = true;
		}

		public void AnimateContainer(){
			// Skips the call while a clip is playing, so repeated taps do not restart it; an empty
			// name plays the default clip.
			if (animation && !animation.isPlaying){
				if (activateAnimation != string.Empty){
					animation.Play(activateAnimation);
				}
				else{
					animation.Play();
				}

				if (soundActivate){
					audio.PlayOneShot(soundActivate);
				}
			}
		}

		public void FailActivate(){
            // Raises the global game-over flag before sending fail messages; an entry is used only
            // if both its receiver and its name are set.
            AS_Bullet.isGameOver = true;
			foreach(FailFunctions function in failFunctions){
				if (function.reciever && !string.IsNullOrEmpty(function.functionName)){
					function.reciever.SendMessage(function.functionName);
				}
			}

			

		}

		public void OnGUI(){
			GUI.skin = guiSkin;
			
			// draw caption label
			if (activatorDetected){
				if (locked) {
					// Centred on screen, e.g. on 1920x1080 with 300x100 the label sits at x=810,
					// y=490, and the hint line below it at y=590.
					GUI.Label(new Rect(Screen.width * 0.5f - captionWidth * 0.5f, Screen.height * 0.5f - captionHeight * 0.5f , captionWidth, captionHeight), lockedCaption);
					
					// A hint line is shown only when some tool is required.
					if (requiredTool != string.Empty){
						if (CheckRequiredTool()){
                            if (!string.IsNullOrEmpty(activateButton) && lockObj)
                            {
                                GUI.Label(new Rect(Screen.width * 0.5f - captionWidth * 0.5f, Screen.height * 0.5f + captionHeight * 0.5f, captionWidth, captionHeight), "Tap to unlock");
                            }
						}
						else{
							// activate(unlock key) button is specified -> draw activate(unlock key) button caption
							if (!string.IsNullOrEmpty(activateButton) && lockObj) {
								GUI.Label(new Rect(Screen.width * 0.5f - captionWidth * 0.5f, Screen.height * 0.5f + captionHeight * 0.5f, captionWidth, captionHeight), "You don't have " + requiredTool);
							}
						}
					}
				}
				else {
					GUI.Label(new Rect(Screen.width * 0.5f - captionWidth * 0.5f, Screen.height * 0.5f - captionHeight * 0.5f , captionWidth, captionHeight), unlockedCaption);
					
					if (activateButton != string.Empty && lockObj) {
						GUI.Label(new Rect(Screen.width * 0.5f - captionWidth * 0.5f, Screen.height * 0.5f + captionHeight * 0.5f, captionWidth, captionHeight), "Press " + activateButton + " to open");
					}
				}
			}
		}

		// activate
		public void Activate(){
			// still locked
			if (locked){
				// lockObj has been specified - instantiate lock object
				if (lockObj){
					// Cleared before the tool check and set back in the no-tool branch, so a
					// failed attempt leaves detection on.
					activatorDetected = false;

						
						// If the activator is inactive, nothing else happens and detection stays
						// off.
						if (activator.activeSelf){
					
							if (CheckRequiredTool()){
					
								// The lock spawns at the activator's position and receives this
								// container's transform as lockParent and the activator object.
								Transform lockInstance = Instantiate(lockObj, activator.transform.position, Quaternion.identity) as Transform;
								if (lockInstance.GetComponent<LHLock>()){
									lockInstance.GetComponent<LHLock>().lockParent = transform;
									lockInstance.GetComponent<LHLock>().activator = activator;
								}
								else if (lockInstance.GetComponent<LHSafeLock>()){
									lockInstance.GetComponent<LHSafeLock>().lockParent = transform;
									lockInstance.GetComponent<LHSafeLock>().activator = activator;

								}
								else if (lockInstance.GetComponent<LHBombLock>()){
									lockInstance.GetComponent<LHBombLock>().lockParent = transform;
									lockInstance.GetComponent<LHBombLock>().activator = activator;
								}
								else if (lockInstance.GetComponent<LHPanelLock>()){
									lockInstance.GetComponent<LHPanelLock>().lockParent = transform;
									lockInstance.GetComponent<LHPanelLock>().activator = activator;
								}
								// Hides the activator, disables this component so Update and OnGUI
								// stop, and hides both control canvases, which must be assigned.
								activator.SetActive(false);
								this.enabled = false; 													//< disable this script >
                                this.ControlCanvas.SetActive(false);
                                this.ControlCanvas2.SetActive(false);
							}
							else{
								// The activator lacks the tool, so the locked sound plays and the
								// container stays locked.
								print("You don't have any " + requiredTool);
								// still locked
								activatorDetected = true;
								audio.PlayOneShot(soundLocked);
							}
						}

				}
				else {
						
					// No lock prefab is set, so a locked container only plays the locked sound.
					print("This container can't be unlocked");
					audio.PlayOneShot(soundLocked);

				}

			}
			else{
				// attempt to execute functions
				foreach (ActivateFunctions unlockFunction in activateFunctions){
					// Only a null name is rejected; an empty name still reaches SendMessage.
					if (unlockFunction.Reciever && unlockFunction.FunctionName != null){
						unlockFunction.Reciever.SendMessage(unlockFunction.FunctionName);
					}
				}
			}
		}
	
		// required tool check
		public bool CheckRequiredTool(){
			bool hasTool = false;
			// An empty name short-circuits to true; otherwise a slot must hold the tool with a
			// count above zero.
			if (requiredTool != string.Empty){
				if (lockObj){
                    // The activator must carry LHInventory for a tool check to run.
                    var activatorInventory = activator.GetComponent<LHToolkit.Misc.LHInventory>();
					// The loop does not stop at a match, so the last matching slot's index is the
					// one written.
					for (int i = 0; i < activatorInventory.inventory.Length; i++){
						if (activatorInventory.inventory[i].tool == requiredTool && activatorInventory.inventory[i].count > 0){
							hasTool = true;
							if (lockObj.GetComponent<LHLock>()){
								// LHLock and LHPanelLock take the index through a static field,
								// while the safe and bomb locks get it on the lockObj component
								// rather than on a spawned copy.
								LHLock.requiredToolIndex = i;
							}
							else if (lockObj.GetComponent<LHSafeLock>()){
								lockObj.GetComponent<LHSafeLock>().requiredToolIndex = i;
							}
							else if (lockObj.GetComponent<LHBombLock>()){
								lockObj.GetComponent<LHBombLock>().requiredToolIndex = i;
							}
							else if (lockObj.GetComponent<LHPanelLock>()){
								LHPanelLock.requiredToolIndex = i;
							}
						}
					}
				}
			}
			else{
				hasTool = true;
			}
			
			return hasTool;
		}
	}
}
