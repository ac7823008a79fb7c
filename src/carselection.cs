/*
 * Runs the car selection screen. Awake shows ads and finds the Store, and Start subscribes the
 * touch handlers, restores the saved car, shows the tyre balance and places the buttons by screen
 * aspect. Touch releases cycle through the cars, go back, start gameplay with an unlocked car, or
 * open the store or unlock popup. The isLoading flag blocks all input once a scene load has begun.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class carselection : MonoBehaviour {

public ObserverCollider[] allColliders;
/// <summary>
/// Next and Prev change only this static. It is written to PlayerPrefs when GO is pressed, and
/// Start reloads it from the saved value.
/// </summary>
public static int selectedCar = 0;
private GameObject objLock;
private TextMesh txUnlockValue;
private TextMesh txTotaltyres;
public GameObject[] cars;
public GameObject popupLoading;
/// <summary>
/// Once true, both touch handlers return at once, so a second scene load cannot start.
/// </summary>
private bool isLoading;
private Camera camGUI;
private Transform trBtnNext;
private Transform trBtnPrev;
private Transform trBtnBack;
private bool isSuccess;
private AudioSource auButton;
/// <summary>
/// Set only by EnableCar for locked cars, so it keeps the last locked car's price.
/// </summary>
private int intUnlockValue;
private Store objStore;

  public static bool isStoreReady;
  private string[] productIdentifiers = {"tyres.100","tyres.350","tyres.700","tyres.1000","tyres.1500"};

void Awake()
{
 CommonFunctions.showTurnAds();
 isLoading = false;
 isSuccess = false;
 objStore = GameObject.Find("storescript").GetComponent<Store>();
}

  void Start () 
  {
	foreach (ObserverCollider col in allColliders)
    {
     	col.TouchDown += new ObserverColliderTouchEventHandler(processButtonsDown);
        col.TouchUp += new ObserverColliderTouchEventHandler(processButtonsUp);
    }

    // On first run, car 0 is chosen and saved.
    if(PlayerPrefs.HasKey("selectedcar"))
    {
      selectedCar = PlayerPrefs.GetInt("selectedcar");
    }
    else
    {
      selectedCar = 0;
      PlayerPrefs.SetInt("selectedcar",selectedCar);
    }

    auButton = GameObject.Find("sndButtonClick").GetComponent<AudioSource>();
    trBtnNext = GameObject.Find("btnNext").transform;
    trBtnPrev = GameObject.Find("btnPrev").transform;
    trBtnBack = GameObject.Find("btnBack").transform;

    objLock = GameObject.Find("lockscenario");
    txUnlockValue = GameObject.Find("unlockvalue").GetComponent<TextMesh>();
    
    txTotaltyres = GameObject.Find("totaltyres").GetComponent<TextMesh>();
    txTotaltyres.text = PlayerPrefs.GetInt("totaltyres").ToString();

    EnableCar(selectedCar);
    
    camGUI = GameObject.Find("camGUI").GetComponent<Camera>();
    
     // 3:2 and 16:10 screens (1.5 to 1.7) use one layout and 16:9 (about 1.78) the other. Narrower
     // screens keep the scene positions.
     if(camGUI.aspect >=1.5f && camGUI.aspect <1.7f)
     {
        trBtnPrev.position = new Vector3(-14.0f,0.0f,-2.0f);
        trBtnNext.position = new Vector3(14.0f,0.0f,-2.0f);
        trBtnBack.position = new Vector3(-15.3f,10.0f,-2.0f);
     }
     else if(camGUI.aspect >=1.7f)
     {
        trBtnPrev.position = new Vector3(-15.0f,0.0f,-2.0f);
        trBtnNext.position = new Vector3(15.0f,0.0f,-2.0f);
        trBtnBack.position = new Vector3(-18.4f,9.8f,-2.0f);
     }
  }

void Update()
{
    // Unity reports the Android back button as Escape.
    if(Input.GetKeyUp(KeyCode.Escape))
	{
        isLoading = true;
        popupLoading.SetActive(true);
        SceneManager.LoadScene("levelselection");
	}
}

public void processButtonsDown(ObserverTouch source)
{ 
  string sourceName = source.TouchCollider.name;

  if(isLoading)
  { 
    return;
  }
  
  switch(sourceName)
  {
    default:
    break;
  }	
}

public void processButtonsUp(ObserverTouch source)
{  
  string sourceName = source.TouchCollider.name;

 if(isLoading)
  {
    return;
  }

  // The click sound plays for any released collider, including unhandled ones.
  auButton.Play();

  switch(sourceName)
  {
    case "btnBack":
      isLoading = true;
      popupLoading.SetActive(true);
      SceneManager.LoadScene("levelselection");
    break;

    case "btnNext":
     {
      selectedCar ++ ;
      // The index wraps around: with three cars, Next from 2 goes to 0 and Prev from 0 goes to 2.
      if(selectedCar>cars.Length-1)
      {
        selectedCar = 0;
      }
      EnableCar(selectedCar);
     }
    break;

    case "btnPrev":
     {
      selectedCar -- ;
      if(selectedCar<0)
      {
        selectedCar = cars.Length-1;
      }
      EnableCar(selectedCar);
     }
    break;

    case "btnGO":
      // A car counts as locked only when its dictionary entry reads "yes"; a locked car loads
      // nothing.
      if(CommonFunctions.getGameDictionaryData("playertruck" + selectedCar + "locked")=="yes")
        {
          return;
        }
        isLoading = true;
        popupLoading.SetActive(true);
        PlayerPrefs.SetInt("selectedcar",selectedCar);
        SceneManager.LoadScene("gameplay");
    break;

    case "btnLock":
      objStore.goGUI.SetActive(false);
      objStore.goLock.SetActive(false);
      // The price is checked against the saved tyre balance. A price of 500 with 300 tyres opens
      // the store when online, while 600 tyres opens the purchase confirmation.
      if(intUnlockValue>PlayerPrefs.GetInt("totaltyres"))
      {
        if(CommonFunctions.CheckInternetConnection())
        {         
          objStore.popupStore.SetActive(true);
          // Scales the popup to y 1 over 0.2 s, ignoring timescale, so it animates even when time
          // is stopped.
          iTween.ScaleTo(objStore.popupStore,iTween.Hash("y",1,"time",0.2f,"easetype",iTween.EaseType.linear,"ignoretimescale",true));
        }
        else
        {
            objStore.tmStoreMsg.text = "Error!\nStore needs an Internet connection \n Please check your Internet connection";
            objStore.popupStoreMessage.SetActive(true);
            iTween.ScaleTo(objStore.popupStoreMessage,iTween.Hash("y",1,"time",0.2f,"easetype",iTween.EaseType.linear,"ignoretimescale",true));       
        }
      }
      else
      {
        objStore.tmUnlockMessage.text = "You are going to purchase car\nwith " + intUnlockValue.ToString() + " tyres";
        objStore.popupUnlock.SetActive(true);
        iTween.ScaleTo(objStore.popupUnlock,iTween.Hash("y",1,"time",0.2f,"easetype",iTween.EaseType.linear,"ignoretimescale",true));
      }
    break;
    
    default:
    break;
    
  }
}

private void EnableCar(int carNo)
{
 // Hiding every car first leaves exactly the chosen one visible.
 for(int i=0;i<cars.Length;i++)
 {
   cars[i].SetActive(false);
 }
 cars[carNo].SetActive(true);
 if(CommonFunctions.getGameDictionaryData("playertruck" + carNo.ToString() + "locked")=="yes")
 {
   objLock.SetActive(true);
   // The chained assignment also hands the price to the Store.
   objStore.intUnlockValue = intUnlockValue = int.Parse(CommonFunctions.getGameDictionaryData("playertruck" + carNo.ToString() + "unlockvalue"));
   txUnlockValue.text = intUnlockValue.ToString();
 }
 else
 {
   objLock.SetActive(false);
 }
}

}
