/*
 * Runs the level selection screen. It hooks touch handlers onto the button colliders, shows each
 * level's lock state, moves the side buttons to suit the aspect ratio, and may open a rate popup.
 * Tapping a level stores its number in the static selectedLevel, then either loads car selection
 * or, for a locked level, opens one of the Store object's popups. Next and Prev slide pages out
 * and in with iTween. Its completion callbacks go to the main camera object, so this component
 * must sit there. Once isLoading is set, further taps are ignored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class levelselection: MonoBehaviour
{	
	public ObserverCollider[] allColliders;
	public GameObject[] levels;
	public GameObject[] levelPages;
	public static int selectedLevel;
	public static int lastUnlockedLevel;
	Camera camGUI;
	Transform trBtnBack;
	Transform trBtnNext;
	Transform trBtnPrev;
	
	public GameObject popupLoading, popupRateApp;
	bool isLoading, isSuccess;
	
	AudioSource auButton;
	int intUnlockValue;
	
	Store objStore;
	
	int currPage;
	int nextPage;
	
	void Awake()
	{
		// Volume is only raised here when the saved setting is 1; otherwise it is left as is.
		if(PlayerPrefs.GetInt("GameSound") == 1)
		{
			AudioListener.volume = 1;
		}
		
		// Time scale and the static gameplay flags outlive scene loads, so they are reset on
		// entry.
		Time.timeScale = 1;
		
		isLoading = false;
		
		gameplay.isPaused = false;
		gameplay.isGameStopped = false;
		
		objStore = GameObject.Find("storescript").GetComponent<Store>();
		
		// scenecount starts at 1 on the first visit and grows by one per visit only while
		// ratethisgame is 0. Start opens the rate popup when it equals exactly 10.
		if(!PlayerPrefs.HasKey("scenecount"))
		{
			PlayerPrefs.SetInt("scenecount", 1);
		}
		else if(PlayerPrefs.GetInt("ratethisgame") == 0)
		{
			PlayerPrefs.SetInt("scenecount", PlayerPrefs.GetInt("scenecount") + 1);
		}
	}
	void Start()
	{
		foreach(ObserverCollider objButton in allColliders)
		{
			objButton.TouchDown += new ObserverColliderTouchEventHandler(processButtonsDown);
			objButton.TouchUp += new ObserverColliderTouchEventHandler(processButtonsUp);
		}
		
		SetLevels();
		
		GameObject.Find("totaltyres").GetComponent<TextMesh>().text = PlayerPrefs.GetInt("totaltyres").ToString();
		auButton = GameObject.Find("sndButtonClick").GetComponent<AudioSource>();
		
		trBtnBack = GameObject.Find("btnBack").transform;
		trBtnNext = GameObject.Find("btnNext").transform;
		trBtnPrev = GameObject.Find("btnPrev").transform;
		
		camGUI = Camera.main;
		// Aspect ratios from 1.5 to below 1.7 (such as 1.6) and from 1.7 up (such as 1.78) push
		// the buttons outward. Below 1.5, the scene's own positions stay.
		if(camGUI.aspect >= 1.5f && camGUI.aspect < 1.7f)
		{
			trBtnBack.position = new Vector3(-12.8f, 8.4f, -2.0f);
			trBtnPrev.position = new Vector3(-11.8f, 0.0f, -2.0f);
			trBtnNext.position = new Vector3(11.8f, 0.0f, -2.0f);
		}
		else if(camGUI.aspect >= 1.7f)
		{
			trBtnBack.position = new Vector3(-14.5f, 8.4f, -2.0f);
			trBtnPrev.position = new Vector3(-13.5f, 0.0f, -2.0f);
			trBtnNext.position = new Vector3(13.5f, 0.0f, -2.0f);
		}
		
		// The count is reset to 0 so the popup waits another ten visits. ignoretimescale makes the
		// tween independent of Time.timeScale.
		if(PlayerPrefs.GetInt("scenecount") == 10)
		{
			PlayerPrefs.SetInt("scenecount", 0);
			objStore.goGUI.SetActive(false);
			popupRateApp.SetActive(true);
			iTween.ScaleTo(popupRateApp, iTween.Hash("y",1, "time",0.2f, "easetype",iTween.EaseType.linear, "ignoretimescale",true));
		}
	}
	
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			isLoading = true;
			popupLoading.SetActive(true);
			SceneManager.LoadScene("menu");
		}
	}
	
	public void processButtonsDown(ObserverTouch source)
	{
		// Touch down does no work beyond this check.
		if (isLoading) return;
	}

	public void processButtonsUp(ObserverTouch source)
	{
		// Level colliders are named by their number, so int.Parse throws on a non-numeric name.
		string name =  source.TouchCollider.name;
		if (isLoading)
			return;

		auButton.Play();
		
		if(source.TouchCollider.tag == "level")
		{
			selectedLevel = int.Parse(name);
			// For level 3, the key is "level3unlockvalue". The cost is also copied into Store so
			// its unlock popup can use it.
			objStore.intUnlockValue = intUnlockValue = int.Parse(CommonFunctions.getGameDictionaryData("level" + selectedLevel.ToString() + "unlockvalue"));
			if(CommonFunctions.getGameDictionaryData("level" + name + "locked") == "yes")
			{
				objStore.goGUI.SetActive(false);
				// Too few tyres leads to the store popup when online, or to an error message
				// otherwise. Enough tyres opens the unlock confirmation.
				if(intUnlockValue > PlayerPrefs.GetInt("totaltyres"))
				{
					if(CommonFunctions.CheckInternetConnection())
					{
						objStore.popupStore.SetActive(true);
						iTween.ScaleTo(objStore.popupStore, iTween.Hash("y",1, "time",0.2f, "easetype",iTween.EaseType.linear, "ignoretimescale",true));
					}
					else
					{
						objStore.tmStoreMsg.text = "Error!\nInternet connection not available";
						objStore.popupStoreMessage.SetActive(true);
						iTween.ScaleTo(objStore.popupStoreMessage, iTween.Hash("y",1, "time",0.2f, "easetype",iTween.EaseType.linear, "ignoretimescale",true));
					}
				}
				else
				{
					objStore.tmUnlockMessage.text = "You are going to unlock a level \n with "+ intUnlockValue.ToString() +" tyres";
					objStore.popupUnlock.SetActive(true);
					iTween.ScaleTo(objStore.popupUnlock, iTween.Hash("y",1, "time",0.2f, "easetype",iTween.EaseType.linear, "ignoretimescale",true));
				}
			}
			else
			{
				isLoading = true;
				popupLoading.SetActive(true);
				SceneManager.LoadScene("carselection");
			}
		}
		
		// These checks run after the level branch, not as its else.
		if(name == "btnBack")
		{
			isLoading = true;
			popupLoading.SetActive(true);
			SceneManager.LoadScene("menu");
		}
		else if(name == "btnNext" && nextPage < CommonFunctions.totalLevelPages-1)
		{
			currPage = nextPage;
			nextPage++;
			iTween.MoveTo(levelPages[currPage], iTween.Hash("x",-28, "time",0.3f, "easetype",iTween.EaseType.easeInBack, "oncomplete","showNextPage", "oncompleteparams",nextPage, "oncompletetarget",Camera.main.gameObject, "ignoretimescale",true));
		}
		else if(name == "btnPrev" && nextPage > 0)
		{
			currPage = nextPage;
			nextPage--;
			iTween.MoveTo(levelPages[currPage], iTween.Hash("x",28, "time",0.3f, "easetype",iTween.EaseType.easeInBack, "oncomplete","showNextPage", "oncompleteparams",nextPage, "oncompletetarget",Camera.main.gameObject, "ignoretimescale",true));
		}
		else if(name == "btnRateApp")
		{
			// Setting ratethisgame to 1 stops Awake from counting visits, so the popup does not
			// return.
			PlayerPrefs.SetInt("scenecount", 0);
			iTween.ScaleTo(popupRateApp, iTween.Hash("y",0, "time",0.15f, "easetype",iTween.EaseType.linear, "oncomplete","doAnim", "oncompleteparams",popupRateApp, "oncompletetarget",Camera.main.gameObject, "ignoretimescale",true));
			objStore.goGUI.SetActive(true);
			// Refreshes the lock icons as the store GUI comes back.
			SetLevels();
			PlayerPrefs.SetInt("ratethisgame", 1);
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
		}
		else if(name == "btnRateAppBack")
		{
			iTween.ScaleTo(popupRateApp, iTween.Hash("y",0, "time",0.15f, "easetype",iTween.EaseType.linear, "oncomplete","doAnim", "oncompleteparams",popupRateApp, "oncompletetarget",Camera.main.gameObject, "ignoretimescale",true));
			objStore.goGUI.SetActive(true);
			SetLevels();
		}
	}
	
	/// <summary>
	/// iTween calls this when a shrink ends, to hide the popup.
	/// </summary>
	void doAnim(GameObject obj)
	{
		obj.SetActive(false);
	}
	
	void showNextPage(int pageNo)
	{
		iTween.MoveTo(levelPages[pageNo], iTween.Hash("x",0, "time",0.3f, "easetype",iTween.EaseType.linear, "ignoretimescale",true));
	}
	/// <summary>
	/// Shows exactly one of each level's "lock" and "unlock" children. levels needs at least
	/// CommonFunctions.totalLevels entries, each with both children.
	/// </summary>
	public void SetLevels()
	{
		for(int i=0; i<CommonFunctions.totalLevels; i++)
		{
			if(CommonFunctions.getGameDictionaryData("level" + i.ToString() + "locked") == "yes")
			{
				levels[i].transform.Find("lock").gameObject.SetActive(true);
				levels[i].transform.Find("unlock").gameObject.SetActive(false);
			}
			else
			{
				levels[i].transform.Find("lock").gameObject.SetActive(false);
				levels[i].transform.Find("unlock").gameObject.SetActive(true);
			}
		}
	}
}
