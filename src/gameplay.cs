/*
 * Runs one driving level: it shows the chosen track and car, turns touch-button presses into
 * steering, throttle and brake flags, and times the run with a stopwatch that starts on the first
 * acceleration. Touch events from allColliders go to processButtonsDown and processButtonsUp,
 * which also drive the pause, controls, level-cleared and level-failed popups and reload scenes.
 * setControls lays out the on-screen buttons for the saved control scheme and the screen aspect,
 * and it also unpauses the game, so it is called after every popup that resumes play.
 * showLevelCleared and showLevelFailed end the run by stopping the clock, saving totals to
 * PlayerPrefs and freezing time.
 */
using UnityEngine;
using System.Diagnostics;
using UnityEngine.SceneManagement;

public class gameplay : MonoBehaviour {

	public static string selectedCar;                  

	public GameObject[]cars;
	public GameObject[]tracks;
	/// <summary>
	/// Each collider's TouchDown and TouchUp events are hooked to the two button handlers in Start;
	/// a button is recognised only by its GameObject name.
	/// </summary>
	public ObserverCollider[] allColliders;            //collider for buttons
	
	private Car objCar;
	public Material matBtnLight,matBtnDark;
	private Camera camGUI;
	/// <summary>
	/// Input flags set by the touch handlers; left and right exclude each other on press, and so do
	/// accelerate and brake.
	/// </summary>
	public bool isTurnLeft,isTurnRight,isAccelerate,isBrake;
	
	private Transform trPause,trReset,trScore,trBtnLeft,trBtnRight,trBtnAcc,trBtnBreak,trLevel;       //transforms of buttons
	
	/// <summary>
	/// Tyres collected in this run only; added to the saved "totaltyres" when the level ends.
	/// </summary>
	public int cntTyre;
	private TextMesh dispTyre,dispTime;
	
	public GameObject popupPause,popupControls,popupLoading,popupLevelFailed,popupLevelCleared,allBtns;       //game objects for various popups
	/// <summary>
	/// Static, so they outlive a scene reload; Awake resets them each time the gameplay scene
	/// starts.
	/// </summary>
	public static bool isPaused,isGameStopped;
	private AudioSource auCar,auButton;
    private Stopwatch stopWatch = new Stopwatch();
	/// <summary>
	/// Set once a scene load has begun, after which every touch is ignored.
	/// </summary>
	private bool isLoading;

	public System.TimeSpan tsTotalTime;
	const string strTIME="{0:D2}:{1:D2}";
	/// <summary>
	/// Offset in milliseconds subtracted from the stopwatch's elapsed time before it is shown.
	/// </summary>
	private double totalTime;
	public Material[] matSkyBox;
	
	void Awake ()
	{
		isPaused=false;
		isGameStopped=false;
		isLoading=false;
		if(PlayerPrefs.GetInt("GameSound")==1)
		{
			AudioListener.volume=1;
		}
		cntTyre=0;
		// The level-cleared and level-failed screens leave timeScale at 0 and then reload scenes,
		// so it must be restored here.
		Time.timeScale=1;
	}
	
	void Start () 
	{

		RenderSettings.skybox=matSkyBox[Random.Range(0,matSkyBox.Length)];
		
		auCar=GameObject.Find("sndCar").GetComponent<AudioSource>();
		auButton=GameObject.Find("sndButtonClick").GetComponent<AudioSource>();
		
		dispTyre=GameObject.Find("GUI/cntTyre/dispTyre").GetComponent<TextMesh>();
		dispTime=GameObject.Find("GUI/dispTime").GetComponent<TextMesh>();
		
		// selectedLevel is zero-based, so level index 0 is shown as "Level1".
		GameObject.Find("GUI/dispLevel").GetComponent<TextMesh>().text="Level"+(levelselection.selectedLevel+1);
		
		foreach(var btn in  allColliders)
		{
			btn.TouchDown+=new ObserverColliderTouchEventHandler(processButtonsDown);
			btn.TouchUp+=new ObserverColliderTouchEventHandler(processButtonsUp);
		}
		
		// selectedLevel and carselection.selectedCar must be valid indexes into tracks and cars;
		// only the chosen entries are activated, the rest keep their scene state.
		tracks[levelselection.selectedLevel].SetActive(true);
		cars[carselection.selectedCar].SetActive(true);
		SmoothFollow.target=cars[carselection.selectedCar].transform;
		objCar=cars[carselection.selectedCar].GetComponent<Car>();
		camGUI=GameObject.Find("camGUI").GetComponent<Camera>();

		trPause=GameObject.Find("btnPause").transform;
		trReset=GameObject.Find("btnReset").transform;
		trScore=GameObject.Find("cntTyre").transform;
		trBtnLeft=GameObject.Find("btnLeft").transform;
		trBtnRight=GameObject.Find("btnRight").transform;
		trBtnAcc=GameObject.Find("btnAccelerate").transform;
		trBtnBreak=GameObject.Find("btnBreak").transform;
		trLevel=GameObject.Find("dispLevel").transform;
		
		// Must run after the button transforms and camGUI are found, since setControls positions
		// them using the camera's aspect.
		setControls();
	}
	
	void Update()
	{	
		// After a level ends nothing here runs, so neither the timer text nor the engine sound
		// changes again.
		if(isGameStopped)
			return;
		
		if (Input.GetKeyUp(KeyCode.Escape)) 
		{
			stopWatch.Stop();
			isPaused=true;
			Time.timeScale=0;
			allBtns.SetActive(false);
			popupPause.SetActive(true);
			// ignoretimescale lets the popup animate even though timeScale is already 0. Unlike
			// the pause button, this path does not mute the AudioListener.
			iTween.ScaleTo(popupPause,iTween.Hash("y",1,"time",0.2f,"easetype",iTween.EaseType.linear,"ignoretimescale", true));				
		}
		// Only the Minutes and Seconds parts are shown, so hours drop out. Example: 83,500 ms
		// elapsed with an offset of 0 gives 1 minute 23 seconds, displayed as "01:23".
		tsTotalTime = System.TimeSpan.FromMilliseconds(stopWatch.Elapsed.TotalMilliseconds-totalTime);
		dispTime.text=string.Format(strTIME,tsTotalTime.Minutes,  tsTotalTime.Seconds);
		
		if(isAccelerate)
		{
			// The run's clock starts on the first frame with acceleration held, not when the scene
			// loads.
			if(!stopWatch.IsRunning && !isPaused)
				stopWatch.Start();
			// While accelerating, volume rises 0.01 and pitch 0.015 per frame; pitch stops once it
			// reaches at least 1.6.
			if(auCar.volume<=1)
			{
				auCar.volume+=0.01f;
			}
			if(auCar.pitch<1.6f)
			{
				auCar.pitch+=0.015f;
			}		
		}
		else if(!isAccelerate || !isBrake)
		{
			// When not accelerating, the engine sound falls by the same steps until volume is at
			// most 0.25 and pitch at most 0.9, so it idles instead of going silent.
			if(auCar.volume>0.25f)
			{
				auCar.volume-=0.01f;		
			}
			if(auCar.pitch>0.9f)
			{
				auCar.pitch-=0.015f;			
			}
		}
	}
	
	/// <summary>
	/// Each call adds one tyre and refreshes the on-screen count.
	/// </summary>
	public void dispTyreCnt()               //to display the no of tyres
	{
		cntTyre=cntTyre+1;
		dispTyre.text=cntTyre+"";		
	}
	
	#region Handling Buttons
	public void processButtonsDown(ObserverTouch source)
	{
		string strObjName=source.TouchCollider.name;
		// Presses are ignored while paused or loading, so driving input can't change behind a
		// popup.
		if(isPaused || isLoading)
			return;
		
		if(strObjName== "btnLeft" )   
		{
			// Child 0 of the button carries the visible mesh; the dark material shows the press,
			// and the matching release puts matBtnLight back.
			source.TouchCollider.gameObject.transform.GetChild(0).GetComponent<Renderer>().material=matBtnDark;
			isTurnLeft=true;
			isTurnRight=false;				
		}
		else if(strObjName== "btnRight" ) 
		{
			source.TouchCollider.gameObject.transform.GetChild(0).GetComponent<Renderer>().material=matBtnDark;
			isTurnRight=true;
			isTurnLeft=false;				
		}
		else if(strObjName== "btnAccelerate" )
		{
			source.TouchCollider.gameObject.transform.GetChild(0).GetComponent<Renderer>().material=matBtnDark;
			isAccelerate=true;
			isBrake=false;
			// The engine loop starts on the first throttle press; later presses only change volume
			// and pitch through Update.
			if(!auCar.isPlaying)
			{
				auCar.Play();
			}
		}
		else if(strObjName== "btnBreak" )
		{
			source.TouchCollider.gameObject.transform.GetChild(0).GetComponent<Renderer>().material=matBtnDark;
			isBrake=true;
			isAccelerate=false;
		}
	}
	
	public void processButtonsUp (ObserverTouch source)
	{	
		string strObjName=source.TouchCollider.name;
		// Popup buttons are handled before the isPaused check below because they are tapped while
		// the game is paused.
		if(isLoading)
			return;
		
		if(strObjName== "btnPopupControlsBack" )   
		{
			auButton.Play();
			isPaused=false;
			Time.timeScale=1;
			allBtns.SetActive(true);
			setControls();
			// When the shrink ends, iTween calls doAnim on the main camera's GameObject with the
			// popup, which hides it. setControls has already unpaused, so the stopwatch alone
			// stays stopped until the next acceleration.
			iTween.ScaleTo(popupControls,iTween.Hash("y",0,"time",0.15f,"easetype",iTween.EaseType.linear,"oncomplete","doAnim","oncompleteparams",popupControls,"oncompletetarget",Camera.main.gameObject, "ignoretimescale", true));
		}			
		else if(strObjName== "btnPauseBack" ) 
		{
			auButton.Play();
			// Resuming from the pause popup restarts the stopwatch directly; Stop on Stopwatch
			// keeps the elapsed time, so the run's time carries on.
			stopWatch.Start();
			isPaused=false;
			Time.timeScale=1;
			allBtns.SetActive(true);			
			setControls();
			iTween.ScaleTo(popupPause,iTween.Hash("y",0,"time",0.15f,"easetype",iTween.EaseType.linear,"oncomplete","doAnim","oncompleteparams",popupPause,"oncompletetarget",Camera.main.gameObject, "ignoretimescale", true));
		}			
		else if(strObjName== "btnPauseControls" ) 
		{
			auButton.Play();
			popupControls.SetActive(true);
			// Swaps popups: the pause popup shrinks and is hidden, and the controls popup grows.
			// The game stays paused.
			iTween.ScaleTo(popupPause,iTween.Hash("y",0,"time",0.15f,"easetype",iTween.EaseType.linear,"oncomplete","doAnim","oncompleteparams",popupPause,"oncompletetarget",Camera.main.gameObject, "ignoretimescale", true));
			iTween.ScaleTo(popupControls,iTween.Hash("y",1,"time",0.2f,"easetype",iTween.EaseType.linear,"ignoretimescale", true));
		}
		else if(strObjName== "btnPauseHome" )    
		{
			auButton.Play();	
			popupPause.SetActive(false);
			popupLoading.SetActive(true);
			isLoading=true;
			SceneManager.LoadScene("menu");
		}
		else if(strObjName== "btnPauseLevels" )
		{
			auButton.Play();	
			popupPause.SetActive(false);
			popupLoading.SetActive(true);
			isLoading=true;
			SceneManager.LoadScene("levelselection");
		}
		
		
		else if(strObjName== "btnControls1" )    	 
		{
			auButton.Play();			
			// Stores the control scheme; setControls reads "GameControl" right away to reposition
			// or hide the driving buttons. The four branches differ only in the value saved.
			PlayerPrefs.SetInt("GameControl",1);
			allBtns.SetActive(true);
			setControls();
			iTween.ScaleTo(popupControls,iTween.Hash("y",0,"time",0.15f,"easetype",iTween.EaseType.linear,"oncomplete","doAnim","oncompleteparams",popupControls,"oncompletetarget",Camera.main.gameObject, "ignoretimescale", true));
		}
		else if(strObjName== "btnControls2" )    	 
		{
			auButton.Play();
			PlayerPrefs.SetInt("GameControl",2);
			allBtns.SetActive(true);
			setControls();
			iTween.ScaleTo(popupControls,iTween.Hash("y",0,"time",0.15f,"easetype",iTween.EaseType.linear,"oncomplete","doAnim","oncompleteparams",popupControls,"oncompletetarget",Camera.main.gameObject, "ignoretimescale", true));
		}
		else if(strObjName== "btnControls3" )    	 
		{
			auButton.Play();
			PlayerPrefs.SetInt("GameControl",3);
			allBtns.SetActive(true);
			setControls();
			iTween.ScaleTo(popupControls,iTween.Hash("y",0,"time",0.15f,"easetype",iTween.EaseType.linear,"oncomplete","doAnim","oncompleteparams",popupControls,"oncompletetarget",Camera.main.gameObject, "ignoretimescale", true));
		}
		else if(strObjName== "btnControls4" )    	 
		{
			auButton.Play();
			PlayerPrefs.SetInt("GameControl",4);
			allBtns.SetActive(true);
			setControls();
			iTween.ScaleTo(popupControls,iTween.Hash("y",0,"time",0.15f,"easetype",iTween.EaseType.linear,"oncomplete","doAnim","oncompleteparams",popupControls,"oncompletetarget",Camera.main.gameObject, "ignoretimescale", true));
		}
		
		// From here on only driving and in-game buttons are handled, and those are ignored while a
		// popup holds the game paused.
		if(isPaused)
			return;
		
		if(strObjName== "btnLeft" )   
		{
			source.TouchCollider.gameObject.transform.GetChild(0).GetComponent<Renderer>().material=matBtnLight;
			isTurnLeft=false;				
		}
		else if(strObjName== "btnRight" ) 
		{
			source.TouchCollider.gameObject.transform.GetChild(0).GetComponent<Renderer>().material=matBtnLight;
			isTurnRight=false;				
		}
		else if(strObjName== "btnAccelerate" )
		{
			source.TouchCollider.gameObject.transform.GetChild(0).GetComponent<Renderer>().material=matBtnLight;
			isAccelerate=false;
			// Releasing throttle or brake zeroes the car's motor input so it coasts instead of
			// keeping the last drive value.
			objCar.motorInput=0;
		}
		else if(strObjName== "btnBreak" )
		{
			source.TouchCollider.gameObject.transform.GetChild(0).GetComponent<Renderer>().material=matBtnLight;
			isBrake=false;
			objCar.motorInput=0;
		}
		else if(strObjName== "btnPause" )
		{
			auButton.Play();	
			stopWatch.Stop();
			isPaused=true;
			// The pause button mutes all audio; setControls turns volume back to 1 only when
			// "GameSound" is 1.
			AudioListener.volume=0;
			Time.timeScale=0;
			allBtns.SetActive(false);
			popupPause.SetActive(true);
			iTween.ScaleTo(popupPause,iTween.Hash("y",1,"time",0.2f,"easetype",iTween.EaseType.linear,"ignoretimescale", true));
		}	
		else if(strObjName== "btnReset" )
		{
			auButton.Play();	
			popupLoading.SetActive(true);
			isLoading=true;
			SceneManager.LoadScene("gameplay");
		}
		else if(strObjName== "btnLCDone" )    //levelcleard popup
		{
			auButton.Play();
			// Moves to the next level, wrapping to level 0 after the last one, then reloads this
			// scene.
			if(levelselection.selectedLevel<CommonFunctions.totalLevels-1)
			{
				levelselection.selectedLevel=levelselection.selectedLevel+1;
			}
			else if(levelselection.selectedLevel==CommonFunctions.totalLevels-1)
			{
				levelselection.selectedLevel=0;
			}
			
			popupLevelCleared.SetActive(false);
			popupLoading.SetActive(true);
			isLoading=true;
			SceneManager.LoadScene("gameplay");
		}
		else if(strObjName== "btnLCRestart" )    
		{
			auButton.Play();				
			popupLevelCleared.SetActive(false);
			popupLoading.SetActive(true);
			isLoading=true;
			SceneManager.LoadScene("gameplay");
		}
		else if(strObjName== "btnLFHome" )    //levelfailed popup
		{
			auButton.Play();			
			popupLevelFailed.SetActive(false);
			popupLoading.SetActive(true);
			isLoading=true;
			SceneManager.LoadScene("menu");
		}
		else if(strObjName== "btnLFReset" )    	 
		{
			auButton.Play();	
			popupLevelFailed.SetActive(false);
			popupLoading.SetActive(true);
			isLoading=true;
			SceneManager.LoadScene("gameplay");
		}
		else if(strObjName== "btnLFLevels" )    
		{
			auButton.Play();	
			popupLevelFailed.SetActive(false);
			popupLoading.SetActive(true);
			isLoading=true;
			SceneManager.LoadScene("levelselection");
		}
	}
	#endregion
	
	/// <summary>
	/// Called by iTween when a popup's shrink animation finishes, so the popup disappears only
	/// after it has visibly closed.
	/// </summary>
	private void doAnim(GameObject obj)      //hides the popup once its animation is done
	{	
		obj.SetActive(false);	
	}
	
	
	public void showLevelFailed()
	{	
		CommonFunctions.showTurnAds();
		isGameStopped=true;
		stopWatch.Stop();
		auCar.Stop();
		
		// A failed run still banks the tyres collected during it.
		PlayerPrefs.SetInt("totaltyres",PlayerPrefs.GetInt("totaltyres")+cntTyre);
		allBtns.SetActive(false);
		auCar.Stop();
		popupLevelFailed.SetActive(true);
		iTween.ScaleTo(popupLevelFailed,iTween.Hash("y",1,"time",0.2f,"easetype",iTween.EaseType.linear,"ignoretimescale", true));
		// Time freezes after the popup animation starts; ignoretimescale keeps that animation
		// running.
		Time.timeScale=0;
	}
	
	public void showLevelCleared()
	{			
		CommonFunctions.showTurnAds();
		isGameStopped=true;
		stopWatch.Stop();
		auCar.Stop();
		int tempScore,tempTyres;
		// Target time, base score and bonus tyres come from the game dictionary keys
		// "level<n>time", "level<n>score" and "level<n>tyres"; int.Parse throws if a value is not
		// an integer string.
		int playerlevelTime=int.Parse(CommonFunctions.getGameDictionaryData("level"+(levelselection.selectedLevel)+"time"));
		tempScore=int.Parse(CommonFunctions.getGameDictionaryData("level"+(levelselection.selectedLevel)+"score"));
		tempTyres=int.Parse(CommonFunctions.getGameDictionaryData("level"+(levelselection.selectedLevel)+"tyres"));
		int levelScore;
		int levelTyres;
		// Seconds are truncated, so 60.9 s counts as 60. Example with target 60, score 1000, tyres
		// 20: up to 60 s gives 1000 and 20; up to 63 s gives 850 and 17; up to 66 s gives 750 and
		// 15; up to 69 s gives 650 and 0; slower gives 250 and 0.
		if((int)tsTotalTime.TotalSeconds <= playerlevelTime)
		{
			levelScore = tempScore;
			levelTyres=tempTyres;
		}
		else if((int)tsTotalTime.TotalSeconds <= (playerlevelTime+(int)(playerlevelTime*0.05f)) )
		{
			levelScore=(int)(tempScore*0.85f);
			levelTyres=(int)(tempTyres*0.85f);
		}
		else if((int)tsTotalTime.TotalSeconds <= (playerlevelTime+(int)(playerlevelTime*0.1f)) )
		{
			levelScore=(int)(tempScore*0.75f);
			levelTyres=(int)(tempTyres*0.75f);
		}
		else if((int)tsTotalTime.TotalSeconds <= (playerlevelTime+(int)(playerlevelTime*0.15f)) )
		{
			levelScore=(int)(tempScore*0.65f);
			 levelTyres=0;
		}
		else
		{
			 levelScore=(int)(tempScore*0.25f);
			 levelTyres=0;
		}		
		// Banks both the tyres picked up in the run and the time bonus, then the level score; the
		// new total score goes to the leaderboard only on Android.
		PlayerPrefs.SetInt("totaltyres",PlayerPrefs.GetInt("totaltyres")+cntTyre+levelTyres);
		PlayerPrefs.SetInt("totalscore",PlayerPrefs.GetInt("totalscore")+levelScore);
        if (Application.platform==RuntimePlatform.Android)
        {
            CommonFunctions.ReportLeaderboardWithGlobalID(PlayerPrefs.GetInt("totalscore"));
        }
		
		allBtns.SetActive(false);
		auCar.Stop();
		// Clearing any level but the last unlocks the next one by setting its "locked" entry to
		// "no".
		if(levelselection.selectedLevel<CommonFunctions.totalLevels-1)
		{
			CommonFunctions.changeGameDictionary("level"+(levelselection.selectedLevel+1)+"locked","no");
		}
		popupLevelCleared.SetActive(true);
		GameObject.Find("popuplevelcleared/lblScore").GetComponent<TextMesh>().text="Level Score\n"+levelScore;
		GameObject.Find("popuplevelcleared/lblTotalScore").GetComponent<TextMesh>().text="Total Score\n"+PlayerPrefs.GetInt("totalscore");
		GameObject.Find("popuplevelcleared/lblTyres").GetComponent<TextMesh>().text="Bonus Tyres\n"+levelTyres;
		GameObject.Find("popuplevelcleared/lblTotalTyres").GetComponent<TextMesh>().text="Total Tyres\n"+PlayerPrefs.GetInt("totaltyres");
		// Reuses the timer text as shown on screen, so the popup matches the displayed time.
		GameObject.Find("popuplevelcleared/lblTime").GetComponent<TextMesh>().text="Time - "+dispTime.text;
		
		iTween.ScaleTo(popupLevelCleared,iTween.Hash("y",1,"time",0.2f,"easetype",iTween.EaseType.linear,"ignoretimescale", true));
		Time.timeScale=0;
	}
	
	/// <summary>
	/// Besides laying out buttons, this unpauses the game and restores sound, so callers rely on it
	/// to resume play.
	/// </summary>
	private void setControls()         //setting controls for display
	{
		isPaused=false;
		Time.timeScale=1;
		if(PlayerPrefs.GetInt("GameSound")==1)
		{
			AudioListener.volume=1;
		}
			// Schemes 3 and 4 hide the steering buttons; any other value, including 0 when
			// "GameControl" was never saved, shows them.
			switch(PlayerPrefs.GetInt("GameControl"))
			{
				case 3:		
				case 4:
					trBtnLeft.gameObject.SetActive(false);
					trBtnRight.gameObject.SetActive(false);
				break;
				default:
					trBtnLeft.gameObject.SetActive(true);
					trBtnRight.gameObject.SetActive(true);
				break;
			};
		// Three aspect bands set the button spacing: from 1.5 up to 1.7 (e.g. 16:10 at 1.6), 1.7
		// and up (e.g. 16:9 at about 1.78), and below 1.5 (e.g. 4:3 at about 1.33). Wider screens
		// push buttons further out.
		if(camGUI.aspect>=1.5f && camGUI.aspect<1.7f)
		{	
			trPause.position=new Vector3(-13.4f, 8.5f, -2f);
			trReset.position=new  Vector3(13.4f, 8.5f, -2f);
			trScore.position=new  Vector3(-10f, 6f, -2f);
			trLevel.position=new  Vector3(14.27f, 6.47f, -2f);
			// Schemes 1 and 3 put accelerate and brake on the right and steering on the left,
			// while 2 and 4 mirror that. Any other value leaves the driving buttons where the
			// scene placed them.
			switch(PlayerPrefs.GetInt("GameControl"))
			{
				case 1:
				case 3:
				trBtnAcc.position=new Vector3(11.4f, 0.22f,0 );
				trBtnBreak.position=new Vector3(11.4f , -4.9f,0);
				trBtnLeft.position=new Vector3(-12.2f,-0.8f,0);
				trBtnRight.position=new Vector3(-12.2f,-5.0f,0);
				break;
				case 2:
				case 4:
				trBtnAcc.position=new  Vector3(-11.4f, 0.22f,0);
				trBtnBreak.position=new  Vector3(-11.4f, -4.9f,0);
				trBtnLeft.position=new  Vector3(12.2f,-5.0f,0);
				trBtnRight.position=new  Vector3(12.2f,-0.8f,0);
				break;	
			}
		}			
		else if(camGUI.aspect>=1.7f)
		{		
			trPause.position=new  Vector3(-16.2f, 8.5f, -2f);
			trReset.position=new  Vector3(16.2f, 8.5f, -2f);
			trScore.position=new  Vector3(-12.8f, 6f, -2f);
			trLevel.position=new Vector3(17.2f, 6.47f , -2f);
			switch(PlayerPrefs.GetInt("GameControl"))
			{
				case 1:
				case 3:
				trBtnAcc.position=new  Vector3(14f, 0.2f,0);
				trBtnBreak.position=new  Vector3(14f , -4.9f,0);
				trBtnLeft.position=new Vector3(-14.6f,-0.8f,0);
				trBtnRight.position=new Vector3(-14.6f,-5.0f,0);
				break;
				case 2:
				case 4:
				trBtnAcc.position=new  Vector3(-14f, 0.2f,0);
				trBtnBreak.position=new  Vector3(-14f, -4.9f,0);
				trBtnLeft.position=new  Vector3(14.6f,-5.0f,0);
				trBtnRight.position=new  Vector3(14.6f, -0.8f,0);
				break;	
			}
		}			
		else
		{			
			trPause.position=new  Vector3(-11.8f, 8.5f, -2f);
			trReset.position=new Vector3(11.8f, 8.5f , -2f);
			trScore.position=new  Vector3(-8.5f, 6f, -2f);
			trLevel.position=new  Vector3(12.75f, 6.47f, -2f);
			switch(PlayerPrefs.GetInt("GameControl"))
			{
				case 1:
				case 3:
				trBtnAcc.position=new  Vector3(10f, 0.22f,0);
				trBtnBreak.position=new  Vector3(10f , -4.87f,0);
				trBtnLeft.position=new Vector3(-10.5f,-0.8f,0);
				trBtnRight.position=new Vector3(-10.5f,-5.0f,0);
				break;
				case 2:
				case 4:
				trBtnAcc.position=new  Vector3(-10, 0.22f ,0);
				trBtnBreak.position=new  Vector3(-10, -4.87f,0);
				trBtnLeft.position=new  Vector3(10.5f,-5,0);
				trBtnRight.position=new  Vector3(10.5f,-0.8f,0);
				break;	
			}
		}
	}
	
	/// <summary>
	/// Deactivates every car, then activates the given index and makes the camera follow it; the
	/// index must be within cars.
	/// </summary>
	private void enableCar(int car)              
	{
		for(int i=0;i<cars.Length;i++)
		{
			cars[i].SetActive(false);
		}
		cars[car].SetActive(true);
		SmoothFollow.target=cars[car].transform;
	}
	
	/// <summary>
	/// Same pattern for tracks: all are deactivated first so exactly the given one stays active.
	/// </summary>
	private void enableTrack(int track)           
	{
		for(int i=0;i<tracks.Length;i++)
		{
			tracks[i].SetActive(false);
		}
		tracks[track].SetActive(true);
	}
}
