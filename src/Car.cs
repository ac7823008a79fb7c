/*
 * Runs a four-wheeled Rigidbody from button, tilt or axis input, and tells the gameplay object
 * about falls, pickups and the finish. Awake links each Wheel back to this car and Start marks the
 * driven wheels. Each FixedUpdate turns input into steering and motorInput, then into a motorSpeed
 * that it pushes to the driven wheels. motorTorque and motorSpeed carry over between steps, and
 * AddForceOnMotor changes motorSpeed from outside.
 */
using UnityEngine;

public class Car : MonoBehaviour {

public Transform wheelFL;
public Transform wheelFR;
public Transform wheelBL;
public Transform wheelBR;
public bool frontWheelSteering = true; 
public bool rearWheelSteering;
public bool frontWheelDrive = true; 
public bool rearWheelDrive = true;
public float minSteeringAngle = 6f; 
public float maxSteeringAngle = 50f;
public float highSpeed = 19f;
public float motorMass = 1f;
public float motorDrag = 1f;
public float maxAcceleration = 60f;
public float maxMotorSpeed = 40f;	
public float minTorque = 35.0f;
public float maxTorque = 45.0f;
public float steeringInputIncr = 1.0f;
public float motorInputIncr = 1.0f;
public Vector3 centerOfMass;
 
private Wheel scriptWheelFL;
private Wheel scriptWheelFR;
private Wheel scriptWheelBL;
private Wheel scriptWheelBR;
 
public float steeringInput;
public float motorInput;
public float motorTorque;
public float motorAccel;
public float motorSpeed;
public float steeringAngle;

/// <summary>
/// Static, so the values outlive a scene reload; Awake clears both each time the car loads.
/// </summary>
public static bool isLevelCleared;
public static bool isGameOver = false;
private AudioSource auTyreCollect;
private float dirX;

private gameplay objGamePlay;

void Awake()
	{
		isGameOver = false;
		isLevelCleared = false;
  		scriptWheelFL = wheelFL.GetComponent<Wheel>();
  		scriptWheelFR = wheelFR.GetComponent<Wheel>();
  		scriptWheelBL = wheelBL.GetComponent<Wheel>();
  		scriptWheelBR = wheelBR.GetComponent<Wheel>();
  		scriptWheelFL.car = this;
  		scriptWheelFR.car = this;
  		scriptWheelBL.car = this;
  		scriptWheelBR.car = this;
	}

void Start () {
		objGamePlay = GameObject.Find("scriptObject").GetComponent<gameplay>(); 
		auTyreCollect = GameObject.Find("sndTyreCollect").GetComponent<AudioSource>();
  GetComponent<Rigidbody>().centerOfMass = centerOfMass;

if (frontWheelDrive)
  scriptWheelFL.driven = scriptWheelFR.driven = true;
 
if (rearWheelDrive)
  scriptWheelBL.driven = scriptWheelBR.driven = true;
}

void LateUpdate () {
}

void OnGUI () {
}

void Update () {
}

void FixedUpdate () {
  if(gameplay.isPaused || gameplay.isGameStopped)
  {
    return;
  }

 // The fall limit is read per level from the game dictionary as text and parsed on every step.
 // While the car stays below it, showLevelFailed is called again on every fixed step.
 if ((transform.position.y < float.Parse(CommonFunctions.getGameDictionaryData("level" + levelselection.selectedLevel.ToString() + "gameover"))))
  {
    isGameOver = true;
    objGamePlay.showLevelFailed();
  }

if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
{
if(PlayerPrefs.GetInt("GameControl")==1 || PlayerPrefs.GetInt("GameControl")==2)
{
     if(objGamePlay.isTurnLeft)
    {
      if(steeringInput>=-1)
      {
        // Inside FixedUpdate, deltaTime equals the fixed step. With a 0.02 s step and an incr of
        // 1, each step moves 0.08, so full lock from 0 takes about 13 steps. Releasing the button
        // brings the value back toward 0 at the same rate.
        steeringInput = steeringInput + ((Time.deltaTime * (-steeringInputIncr))*4);  
      }       
    }
    else if(steeringInput<0)
    {
        steeringInput = steeringInput + ((Time.deltaTime * (steeringInputIncr))*4);
    }

    if(objGamePlay.isTurnRight)
    {
      if(steeringInput<=1)
        steeringInput = steeringInput + ((Time.deltaTime * (steeringInputIncr))*4);
    }
    else if(steeringInput>0)
    {
        steeringInput = steeringInput + ((Time.deltaTime * (-steeringInputIncr))*4);
    }
}
else if(PlayerPrefs.GetInt("GameControl")==3 || PlayerPrefs.GetInt("GameControl")==4)
{
     // Tilt beyond ±0.5 keeps the previous steering, and tilt 0.4 gives steering 1.0.
     dirX = Input.acceleration.x;
     if(dirX<=0.5f && dirX>=-0.5f)
     {
       steeringInput = dirX*2.5f;
     }
}

    if(objGamePlay.isAccelerate)
    {
      // motorInput changes only while a pedal is held, so releasing both keeps its last value.
      if(motorInput<=1)
        motorInput = motorInput + (Time.deltaTime * (motorInputIncr));
    }

    if(objGamePlay.isBrake)
    {
      if(motorInput>=-1)
      {
        motorInput = motorInput + (Time.deltaTime * (-motorInputIncr*2));
      }
      // Once motorInput is past -1, a held brake keeps lowering it at a sixteenth of the normal
      // braking rate.
      if(motorInput<-1)
      {
        motorInput = motorInput + (Time.deltaTime * -(motorInputIncr/8));
      }
    }
}
else
{
   steeringInput = Input.GetAxis("Horizontal");
   motorInput = Input.GetAxis("Vertical");
}

if (frontWheelSteering)
  {
	// x is steeringAngle's share of 90 and z is the rest. Input 1 at 50 degrees gives (0.556, 0,
	// 0.444), a yaw of about 51 degrees. The steeringAngle used here comes from the previous step.
	Quaternion wheelRotation = Quaternion.LookRotation(new Vector3((steeringInput * (steeringAngle / 90f)), 0, 1 - Mathf.Abs(steeringInput * (steeringAngle / 90f))));
	wheelFL.localRotation = wheelRotation;
	wheelFR.localRotation = wheelRotation;
  }

if (rearWheelSteering)
  {
	Quaternion wheelRotation = Quaternion.LookRotation(new Vector3(-(steeringInput * (steeringAngle / 90f)), 0, 1 - Mathf.Abs(steeringInput * (steeringAngle / 90f))));
	wheelBL.localRotation = wheelRotation;
	wheelBR.localRotation = wheelRotation;
  }

if (frontWheelDrive || rearWheelDrive)
  {
    // Lerp clamps its factor, so with the defaults the torque scale falls from 1.5 to about 1.17
    // as motorSpeed nears maxMotorSpeed. The floor of 1 keeps the drag division below away from
    // zero.
    motorTorque = Mathf.Lerp(maxTorque/30, minTorque/30, motorSpeed/maxMotorSpeed) * Mathf.Abs(motorInput);
	if(motorTorque<1)
	{
	   motorTorque = 1;
	}
    motorAccel = Mathf.Lerp(maxAcceleration, 0, motorSpeed/maxMotorSpeed);
    // The steering range narrows from 50 degrees at rest to 6 at a body speed of 19 or more.
    steeringAngle = Mathf.Lerp(maxSteeringAngle, minSteeringAngle, GetComponent<Rigidbody>().velocity.magnitude/highSpeed);

    motorSpeed += motorInput * motorAccel / motorMass * Time.fixedDeltaTime;
 
if (frontWheelDrive)
 scriptWheelFL.speed = scriptWheelFR.speed = motorSpeed;
 
if (rearWheelDrive)
 scriptWheelBL.speed = scriptWheelBR.speed = motorSpeed;
 
    // Drag is applied after the wheels got their speed, so it shows on the next step. With drag 1,
    // torque 1 and a 0.02 s step, it removes 2 percent.
    motorSpeed -= motorSpeed * motorDrag / motorTorque * Time.fixedDeltaTime;
  }
}

public void AddForceOnMotor( float force )
{
	// Divides by torque floored at 1, so a force of 3 at a torque of 1.5 adds 2 to motorSpeed.
	motorSpeed += force / Mathf.Max(motorTorque, 1);
}

void OnTriggerEnter(Collider collider)
{
  if(collider.name=="goldtyre")
  {
    auTyreCollect.Play();
    objGamePlay.dispTyreCnt();
    // Destroying the pickup keeps it from being counted twice.
    Destroy(collider.gameObject);
  }
}

void OnCollisionEnter(Collision collision)
{
	if(collision.gameObject.tag=="finishline")
	{
		objGamePlay.showLevelCleared();
	}
}

}
