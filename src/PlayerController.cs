/*
 * Drives a player character each frame: it shows or hides on-screen buttons (next level, jet,
 * stick pickup, clothes), a door and a warning, and turns the player toward live nearby enemies.
 * Trigger enter and exit callbacks set flags from the tags of colliders the player touches, and
 * Update turns those flags into UI state. Clothes state is kept both in a static field and in
 * PlayerPrefs. GetCloths saves it and starts a coroutine that fades, swaps materials between the
 * player and a pedestrian, and flags a successful game over. Start reapplies the swapped materials
 * in later scenes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour {

    /// <summary>
    /// Multiplied by Time.deltaTime to give the Slerp fraction; for example, 2 at 60 fps turns the
    /// player about 3% of the remaining way toward an enemy each frame.
    /// </summary>
    public float rotationDamping; 
    public bool HasKey;
    public GameObject Door;
    public bool ShowKey;
    public GameObject ClearLevelBtn;
    public GameObject AdsController;
    public bool GotoNextLevel;
    public bool pickStick;
    public GameObject pickStickBtn;
    public bool showJetBtn;
    public GameObject jetBtn;
    public bool ShowDoor;
    public bool showCloths;
    public GameObject ClothsBtn;
    public Material PedesTrainBottomMaterial;
    public Material PedesTrainTopMaterial;
	float fadeTime;
	/// <summary>
	/// Static, so it keeps its value across scene loads in one session; Start clears it only in
	/// scene index 3.
	/// </summary>
	public static bool hasCloths;
	public GameObject Pedestrain;
	public Material PlayersBottomMaterial;
	public Material PlayersTopMaterial;
    public Text WarningMessage;
    public bool showWarning;

	// Use this for initialization
	void Start () {

        // Clearing the static flag here lets the clothes pickup be offered again each time scene 3
        // loads.
        if (Application.loadedLevel == 3)
        {
            hasCloths = false;
        }

        // The button starts hidden; Update shows it again in scene 3 once showCloths is set.
        if (ClothsBtn) {
            ClothsBtn.GetComponent<Image> ().enabled = false;
            ClothsBtn.GetComponent<Button> ().interactable = false;
		}

		// Scenes 0 to 3 are skipped, so the clothing swap is reapplied only in later scenes.
		if (Application.loadedLevel != 0 && Application.loadedLevel != 1 && Application.loadedLevel != 2
			&& Application.loadedLevel != 3)
        {


			// Either the session flag or the saved preference is enough, so a restarted game still
			// shows the swapped clothes.
			if (hasCloths || PlayerPrefs.GetInt("hasCloths") == 1) {

				SkinnedMeshRenderer[] skinRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();

				foreach (SkinnedMeshRenderer skinRenderer in skinRenderers)
				{
					// Renderers are matched by child object name, so renaming "Tops" or "Bottoms"
					// in the model stops the swap.
					if (skinRenderer.gameObject.name == "Tops"){
						Debug.Log("Tops found");
						skinRenderer.renderer.material = PedesTrainTopMaterial;
					}
					if (skinRenderer.gameObject.name == "Bottoms"){
						Debug.Log("Bottom found");
						skinRenderer.renderer.material = PedesTrainBottomMaterial;
						// Setting the color through renderer.material tints this renderer's own
						// material instance, not the shared asset.
						skinRenderer.renderer.material.color = Color.black;
					}
				}
			}

        }
	
	}

    void Update () {

        // Falling below y = -200 ends the game through the static flag on AS_Bullet.
        if (transform.position.y <-200)
        {
            AS_Bullet.isGameOver = true;
        }

        if (Application.loadedLevel == 4 || Application.loadedLevel == 7)
        {
            ShowDoor = true;
            // The warning shows only while showWarning is set, the game is not over, not paused
            // and past its start phase; any failed condition hides it.
            if (showWarning && !AS_Bullet.isGameOver && !GameObject.Find("GamePlay").GetComponent<MenuGameplay>().paused && !MenuGameplay.GameHasJustStarted) {
                WarningMessage.enabled = true;
            } else {
                WarningMessage.enabled = false;
            }
        }

		// The jet button needs both the trigger flag and the ScoreManager's jet instructions being
		// enabled.
		if (showJetBtn && GameObject.Find ("GameManager").GetComponent<ScoreManager> ().JetInstructions.enabled) {
            if (jetBtn) {
                jetBtn.GetComponent<Image> ().enabled = true;
                jetBtn.GetComponent<Button>().enabled = true;
			}
        } else {
            if (jetBtn) 
            {
                jetBtn.GetComponent<Image>().enabled = false;
                jetBtn.GetComponent<Button>().enabled = false;
            }
		}
			
		// Each live enemy within 5 units turns the player one damped step toward it, so with
		// several live enemies the last one processed has the most effect.
		Collider[] enemyObjects = Physics.OverlapSphere (transform.position, 5f);
		foreach(Collider co in enemyObjects){
			if(co.gameObject.tag == "Enemy"){
				if(co.GetComponent<DamageController>().Died == false){
					Quaternion newRotation = Quaternion.LookRotation(co.gameObject.transform.position - transform.position);
					transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, rotationDamping * Time.deltaTime);
				} else {
					// Reaching a dead enemy stops the scan, so live enemies later in the array are
					// not faced this frame.
					break;
				}
			}
		}

        if (GotoNextLevel)
        {
            ClearLevelBtn.GetComponent<Image>().enabled = true;
            ClearLevelBtn.GetComponent<Button>().interactable = true;
        } else 
        {
            if (ClearLevelBtn) {
                ClearLevelBtn.GetComponent<Image>().enabled = false;
                ClearLevelBtn.GetComponent<Button>().interactable = false;
            }
        }

        // In this class ShowDoor is only set in scenes 4 and 7; elsewhere its inspector value
        // decides whether the door is active.
        if (Door)
        {
            if (ShowDoor)
                Door.SetActive(true);
            else
                Door.SetActive(false);
        }

		if (Application.loadedLevel == 3) {

			// showCloths is set by OnTriggerEnter on touching a dead RedPedestrain while clothes
			// are not yet taken.
			if (showCloths && hasCloths == false) {
				Debug.Log ("You can picup the cloths!");
				ClothsBtn.GetComponent<Image> ().enabled = true;
				ClothsBtn.GetComponent<Button> ().interactable = true;
			} else {
				ClothsBtn.GetComponent<Image> ().enabled = false;
				ClothsBtn.GetComponent<Button> ().interactable = false;
			}
		
		}

        // Once the static stick flag is set, the pickup button stays hidden whatever pickStick
        // says.
        if (!MenuGameplay.playerHasStick)
        {
            if (pickStick)
            {
                Debug.Log("Pick Up the stick");
                pickStickBtn.GetComponent<Image>().enabled = true;
                pickStickBtn.GetComponent<Button>().interactable = true;
            }
            else
            {
                Debug.Log("You cannot Pick Up the stick");
                if (pickStickBtn) {
                    pickStickBtn.GetComponent<Image>().enabled = false;
                    pickStickBtn.GetComponent<Button>().interactable = false;
                }
            }
        }
        else
        {
            pickStickBtn.GetComponent<Image>().enabled = false;
            pickStickBtn.GetComponent<Button>().interactable = false;
        }
	}

	/// <summary>
	/// Tags set flags that Update reads; OnTriggerExit clears the key, gate, jet and clothes flags,
	/// but not the Health or PoliceStick results.
	/// </summary>
	void OnTriggerEnter (Collider col) {
       

        Debug.Log("Currently the gameobject is colliding with:" + col.tag);

		if (col.gameObject.tag == "Key") {
			Debug.Log ("Key Has been collided");
            ShowKey = true;
		}
       
        if (col.gameObject.tag == "Gate")
        {
            
            GotoNextLevel = true;
        }

        if (col.gameObject.tag == "Health")
        {
                // Touching a Health object marks success and requests an ad at once.
                GameObject.Find("GameManager").GetComponent<ScoreManager>().gameOverWithSuccess = true;
                GameObject.Find("AdsController").GetComponent<unityAdsScript>().showAd = true;
                
        }

        if (col.gameObject.tag == "Jet")
        {
            showJetBtn = true;
        }

        // Stick and clothes pickups are offered only while the player's own DamageController
        // reports alive.
        if (this.GetComponentInParent<DamageController>().Died == false)
        {

            if (col.gameObject.tag == "PoliceStick" && this.GetComponentInParent<DamageController>())
            {

                // pickStick follows whether the stick's owner is dead; touching a stick whose
                // owner is alive withdraws the offer.
                if (col.GetComponentInParent<DamageController>().Died == true)
                {
                        pickStick = true;
                }
                else
                {
                    pickStick = false;
                }

            }

            if (col.gameObject.tag == "Enemy" && col.gameObject.name == "RedPedestrain" 
                && col.GetComponent<DamageController>().Died == true)
            {

                if (!hasCloths)
                    {
                        showCloths = true;
                    }

            }
        }
	}

	void OnTriggerExit(Collider col){

        if (col.gameObject.tag == "Key")
        {
            ShowKey = false;
        }

        if (col.gameObject.tag == "Gate")
        {
            GotoNextLevel = false;
        }

        if (col.gameObject.tag == "Jet")
        {
            showJetBtn = false;
        }

        // Only leaving an object named WalkingPedestrain clears the clothes offer.
        if (col.gameObject.tag == "Enemy" && col.gameObject.name == "WalkingPedestrain")
        {
            showCloths = false;
        }
	}

	/// <summary>
	/// Saves the choice before the coroutine runs, so the preference is stored even outside scene
	/// 3, where the coroutine changes nothing.
	/// </summary>
	public void GetCloths () {
		PlayerPrefs.SetInt ("hasCloths", 1);
		StartCoroutine ("ChangeCloths");
	}

	IEnumerator ChangeCloths(){
		
		if (Application.loadedLevel == 3) {    
			// BeginFade returns the fade duration, which is used as the wait, so the swap runs
			// once the screen has faded out.
			fadeTime = GameObject.Find("Fade").GetComponent<Fading>().BeginFade(1);
			yield return new WaitForSeconds(fadeTime);
			fadeTime = GameObject.Find("Fade").GetComponent<Fading>().BeginFade(-1);
			
			hasCloths = true;
			GameObject.Find ("GameManager").GetComponent<ScoreManager> ().gameOverWithSuccess = true;
			GameObject.Find("AdsController").GetComponent<unityAdsScript>().showAd = true;
			SkinnedMeshRenderer[] playerSkinRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
			SkinnedMeshRenderer[] pedestrianSkinRenderers = Pedestrain.GetComponentsInChildren<SkinnedMeshRenderer>();

			foreach (SkinnedMeshRenderer skinRenderer in playerSkinRenderers)
			{
				if (skinRenderer.gameObject.name == "Tops"){
					Debug.Log("Tops found");
					skinRenderer.renderer.material = PedesTrainTopMaterial;
				}
				if (skinRenderer.gameObject.name == "Bottoms"){
					Debug.Log("Bottom found");
					skinRenderer.renderer.material = PedesTrainBottomMaterial;
					skinRenderer.renderer.material.color = Color.black;
				}
			}
			
			
			
			// The pedestrian gets the player's original materials, completing the exchange.
			foreach (SkinnedMeshRenderer skinRenderer in pedestrianSkinRenderers)
			{
				if (skinRenderer.gameObject.name == "Tops"){
					Debug.Log("Tops found");
					skinRenderer.renderer.material = PlayersTopMaterial;
				}
				if (skinRenderer.gameObject.name == "Bottoms"){
					Debug.Log("Bottom found");
					skinRenderer.renderer.material = PlayersBottomMaterial;
				}
			}
		}

	}
}
