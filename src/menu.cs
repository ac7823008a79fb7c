/*
 * Runs the main menu. Awake resets time scale and gameplay's flags, calls CommonFunctions.initAds,
 * and defaults GameControl to 3. Start hooks every button collider's touch events, restores the
 * sound setting, then calls savePlayerData followed by getPlayerData. processButtonsUp tells
 * buttons apart by collider name. It can load level selection, open the store, info or controls
 * popups, toggle sound, or save a control scheme from 1 to 4. Popups close by scaling to zero
 * height, after which iTween calls doAnim on the main camera object to hide them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class menu: MonoBehaviour
{	
	public ObserverCollider[] allColliders;
	public Material soundOn;			// sound ON
	public Material soundOff;			// sound OFF
	public GameObject popupInfo;		// about popup
	public GameObject popupControls;
	
	public GameObject popupLoading;
	public GameObject allBtns;
	bool isLoading;
	bool blnSound;
	GameObject objSound;
	AudioSource auButton;
	
	Store objStore;
	
	void Awake()
	{
		CommonFunctions.initAds();
		
		Time.timeScale = 1;
		
		isLoading = false;
		
		gameplay.isGameStopped = false;
		gameplay.isPaused = false;
		
		objStore = GameObject.Find("storescript").GetComponent<Store>();
		
		// Set only when missing, so a chosen scheme survives restarts.
		if(!PlayerPrefs.HasKey("GameControl"))
			PlayerPrefs.SetInt("GameControl", 3);
	}
	void Start()
	{
		foreach(ObserverCollider objButton in allColliders)
		{
			objButton.TouchDown += new ObserverColliderTouchEventHandler(processButtonsDown);
			objButton.TouchUp += new ObserverColliderTouchEventHandler(processButtonsUp);
		}
		
		objSound = GameObject.Find("btnSound");
		auButton = GameObject.Find("sndButtonClick").GetComponent<AudioSource>();
		
		// GameSound defaults to 1. blnSound mirrors it and drives both the volume and the button
		// material.
		if(!PlayerPrefs.HasKey("GameSound"))
		{
			PlayerPrefs.SetInt("GameSound", 1);
		}
		
		blnSound = (PlayerPrefs.GetInt("GameSound") == 1);
		if(blnSound)
		{
			objSound.GetComponent<Renderer>().material = soundOn;
			AudioListener.volume = 1;
		}
		else
		{
			objSound.GetComponent<Renderer>().material = soundOff;
			AudioListener.volume = 0;
		}
		
		// Both run on every menu start, save before get.
		CommonFunctions.savePlayerData();
		CommonFunctions.getPlayerData();
	}
	
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape quits at once.
			Application.Quit();
		}
	}
	
	IEnumerator exitApp()
	{
		// WaitForSeconds uses scaled time. This only runs if started with StartCoroutine.
		yield return new WaitForSeconds(3);
		Application.Quit();
	}
	
	public void processButtonsDown(ObserverTouch source)
	{
	}

	public void processButtonsUp(ObserverTouch source)
	{
		string name =  source.TouchCollider.name;
		// isLoading, set when Play starts a load, blocks repeated taps.
		if (isLoading)
			return;

		auButton.Play();
		
		if(name == "btnPlay")
		{
			isLoading = true;
			popupLoading.SetActive(true);
			SceneManager.LoadScene("levelselection");
		}
		else if(name == "btnGameCenter")
		{
			CommonFunctions.ShowLeaderboardUIWithGlobalID();
		}
		else if(name == "btnMoreGames")
		{
			CommonFunctions.showTurnAds();
		}
		else if(name == "btnStore")
		{
			// The store GUI is hidden first. When online, products are fetched; otherwise an error
			// popup scales in.
			objStore.goGUI.SetActive(false);
			if(CommonFunctions.CheckInternetConnection())
			{
				objStore.FetchProducts();
			}
			else
			{
				objStore.tmStoreMsg.text = "Error!\nStore needs an Internet connection \n Please check your Internet connection";
				objStore.popupStoreMessage.SetActive(true);
				// These tweens omit ignoretimescale, so they follow Time.timeScale, which Awake
				// sets to 1.
				iTween.ScaleTo(objStore.popupStoreMessage, iTween.Hash("y",1, "time",0.2f, "easetype",iTween.EaseType.linear));
			}
		}
		else if(name == "btnInfo")
		{
			allBtns.SetActive(false);
			popupInfo.SetActive(true);
			iTween.ScaleTo(popupInfo, iTween.Hash("y",1, "time",0.2f, "easetype",iTween.EaseType.linear));
		}
		else if(name == "btnSettings")
		{
			allBtns.SetActive(false);
			popupControls.SetActive(true);
			iTween.ScaleTo(popupControls, iTween.Hash("y",1, "time",0.2f, "easetype",iTween.EaseType.linear));
		}
		else if(name == "btnSound")
		{
			// The setting is saved immediately, so level selection's Awake reads the new value.
			if(blnSound)
			{
				blnSound = false;
				AudioListener.volume = 0;
				PlayerPrefs.SetInt("GameSound", 0);
				objSound.GetComponent<Renderer>().material = soundOff;
			}
			else
			{
				blnSound = true;
				AudioListener.volume = 1;
				PlayerPrefs.SetInt("GameSound", 1);
				objSound.GetComponent<Renderer>().material = soundOn;
			}
		}
		else if(name == "btnPopupControlsBack")
		{
			// Buttons come back before the shrink ends. doAnim hides the popup afterward.
			allBtns.SetActive(true);
			iTween.ScaleTo(popupControls, iTween.Hash("y",0, "time",0.15f, "easetype",iTween.EaseType.linear, "oncomplete","doAnim", "oncompleteparams",popupControls, "oncompletetarget",Camera.main.gameObject));
		}
		else if(name == "btnPopupInfoBack")
		{
			allBtns.SetActive(true);
			iTween.ScaleTo(popupInfo, iTween.Hash("y",0, "time",0.15f, "easetype",iTween.EaseType.linear, "oncomplete","doAnim", "oncompleteparams",popupInfo, "oncompletetarget",Camera.main.gameObject));
		}
		else if(name == "btnControls1")
		{
			// Each of the four control buttons saves its own number and then closes the popup the
			// same way.
			PlayerPrefs.SetInt("GameControl", 1);
			allBtns.SetActive(true);
			iTween.ScaleTo(popupControls, iTween.Hash("y",0, "time",0.15f, "easetype",iTween.EaseType.linear, "oncomplete","doAnim", "oncompleteparams",popupControls, "oncompletetarget",Camera.main.gameObject));
		}
		else if(name == "btnControls2")
		{
			PlayerPrefs.SetInt("GameControl", 2);
			allBtns.SetActive(true);
			iTween.ScaleTo(popupControls, iTween.Hash("y",0, "time",0.15f, "easetype",iTween.EaseType.linear, "oncomplete","doAnim", "oncompleteparams",popupControls, "oncompletetarget",Camera.main.gameObject));
		}
		else if(name == "btnControls3")
		{
			PlayerPrefs.SetInt("GameControl", 3);
			allBtns.SetActive(true);
			iTween.ScaleTo(popupControls, iTween.Hash("y",0, "time",0.15f, "easetype",iTween.EaseType.linear, "oncomplete","doAnim", "oncompleteparams",popupControls, "oncompletetarget",Camera.main.gameObject));
		}
		else if(name == "btnControls4")
		{
			PlayerPrefs.SetInt("GameControl", 4);
			allBtns.SetActive(true);
			iTween.ScaleTo(popupControls, iTween.Hash("y",0, "time",0.15f, "easetype",iTween.EaseType.linear, "oncomplete","doAnim", "oncompleteparams",popupControls, "oncompletetarget",Camera.main.gameObject));
		}
	}
	
	void doAnim(GameObject obj)
	{
		obj.SetActive(false);
	}
}
