/*
 * Simulates a wheel with a raycast. Each physics step casts down up to suspensionRange plus
 * wheelRadius; when the ray hits something outside the wheel's own hierarchy, spring, damping,
 * traction and sideways friction forces are applied to the root Rigidbody at the contact point.
 * Forward and sideways friction blend from grip toward slip values using the previous step's slip,
 * are scaled by compression, and are smoothed over frictionSmoothing seconds. Driven wheels pass a
 * traction term to car.AddForceOnMotor; other wheels take the ground speed as their own. The child
 * "Graphic" is positioned and spun to match.
 */
using UnityEngine;

public class Wheel : MonoBehaviour
{
	public Car car;
	/// <summary>
	/// True sends the forward velocity difference to the car; false lets FixedUpdate set speed from
	/// the ground.
	/// </summary>
	public bool driven;
	
	public float mass = 1;
	public float wheelRadius = 0.6f; // Unit: m
	
	public float suspensionRange = 0.15f; // Unit: m
	public float suspensionForce = 190; // Unit: N
	public float suspensionDamp = 17; // Unit: Kg/s
	/// <summary>
	/// 0 ignores compression; 1 scales friction fully by compression.
	/// </summary>
	public float compressionFrictionFactor = 0.7f; // Unit: n/a
	
	public float sidewaysFriction = 60; // Unit: N
	public float sidewaysDamp = 2; // Unit: Kg/s
	public float sidewaysSlipVelocity = 2; // Unit: m/s
	public float sidewaysSlipForce = 15; // Unit: N
	public float sidewaysSlipFriction = 23; // Unit: N
	/// <summary>
	/// Lerp weight between the force-based and the velocity-based sideways slip estimate.
	/// </summary>
	public float sidewaysStiffnessFactor = 0.3f; // Unit: n/a
	
	public float forwardFriction = 40; // Unit: N
	public float forwardSlipVelocity = 10; // Unit: m/s
	public float forwardSlipForce = 50; // Unit: N
	public float forwardSlipFriction = 5; // Unit: N
	public float forwardStiffnessFactor = 0.5f; // Unit: n/a
	/// <summary>
	/// Time constant for friction changes; at 0 or below, friction jumps straight to its target.
	/// </summary>
	public float frictionSmoothing = 1; // Unit: s
	
	/// <summary>
	/// Wheel surface speed in m/s. It is compared with ground velocity for traction and also drives
	/// the graphic's spin.
	/// </summary>
	public float speed;
	public bool brake;
	public bool skidbrake;
	
	private RaycastHit hit;
	private Rigidbody parent;
	private Transform graphic;
	private float wheelCircumference;
	private float usedSideFriction;
	private float usedForwardFriction;
	/// <summary>
	/// Carried to the next step and squared there to choose between grip and slip friction.
	/// </summary>
	private float sideSlip;
	private float forwardSlip;
	
	void Awake ()
	{
		// Forces go to the Rigidbody on the root object, so the wheel must sit under it.
		parent = transform.root.GetComponent<Rigidbody>();
		graphic = transform.Find("Graphic");
		// Used to turn linear speed into revolutions for the graphic.
		wheelCircumference = wheelRadius * Mathf.PI * 2;
	}
    void FixedUpdate()
    {
        Vector3 dwn = transform.TransformDirection(Vector3.down);
        // Hits on colliders with the same root are ignored so that the car's own body can't act as
        // ground.
        if (Physics.Raycast( transform.position, dwn, out hit, (suspensionRange + wheelRadius)) && hit.collider.transform.root != transform.root)
        {
            Vector3 susVelocity = parent.GetPointVelocity(hit.point);
            // Maps the hit distance to compression: at full reach it is 0, at the ray origin 1.
            // Example: reach 0.75 and hit at 0.45 give 0.4, and a spring force of 0.4 × 190 = 76
            // N.
            var compressionValue = hit.distance / (suspensionRange + wheelRadius);
            compressionValue = -compressionValue + 1;
            Vector3 suspensionSpringForce = -dwn * compressionValue * suspensionForce;
            var localVel = transform.InverseTransformDirection(susVelocity);
            // Only local vertical velocity is kept for suspension damping.
            localVel.z = localVel.x = 0f;
            var suspensionDampForce = transform.TransformDirection(localVel) * -suspensionDamp;
            // Ground velocity along the wheel's forward axis minus the wheel surface speed.
            var forwardVelocity = transform.InverseTransformDirection(susVelocity).z - speed;
            // The slip is squared, so its sign drops out: slip 0.5 moves friction 25% toward the
            // slip value.
            var desiredFriction = Mathf.Lerp(forwardFriction, forwardSlipFriction, forwardSlip * forwardSlip);
            desiredFriction = Mathf.Lerp(desiredFriction, desiredFriction * compressionValue, compressionFrictionFactor);
            if (frictionSmoothing > 0)
            {
                // Exponential approach: with a 0.02 s step and smoothing 1, each step closes 2% of
                // the gap.
                usedForwardFriction = Mathf.Lerp(usedForwardFriction, desiredFriction, Time.fixedDeltaTime / frictionSmoothing);
            }
            else
            {
                usedForwardFriction = desiredFriction;
            }
            Vector3 tractionForce = transform.TransformDirection(new Vector3(0, 0, -forwardVelocity)) * usedForwardFriction;
            forwardSlip = Mathf.Lerp(tractionForce.magnitude / forwardSlipForce, forwardVelocity / forwardSlipVelocity, forwardStiffnessFactor);
            var sidewaysVelocity = transform.InverseTransformDirection(susVelocity).x;
            desiredFriction = Mathf.Lerp(sidewaysFriction, sidewaysSlipFriction, sideSlip * sideSlip);
            desiredFriction = Mathf.Lerp(desiredFriction, desiredFriction * compressionValue, compressionFrictionFactor);
            if (frictionSmoothing > 0)
            {
                usedSideFriction = Mathf.Lerp(usedSideFriction, desiredFriction, Time.fixedDeltaTime / frictionSmoothing);
            }
            else
            {
                usedSideFriction = desiredFriction;
            }
            Vector3 sidewaysForce = transform.TransformDirection(new Vector3(-sidewaysVelocity, 0, 0)) * usedSideFriction;
            sideSlip = Mathf.Lerp(sidewaysForce.magnitude / sidewaysSlipForce, sidewaysVelocity / sidewaysSlipVelocity, sidewaysStiffnessFactor);
            localVel = transform.InverseTransformDirection(susVelocity);
            // Only lateral velocity is kept for sideways damping.
            localVel.y = localVel.z = 0;
            var sidewaysDampForce = transform.TransformDirection(localVel) * -sidewaysDamp;
            parent.AddForceAtPosition(( suspensionSpringForce + suspensionDampForce + tractionForce + sidewaysForce + sidewaysDampForce), hit.point);
            if (driven)
            {
                car.AddForceOnMotor(forwardVelocity * usedForwardFriction * Time.fixedDeltaTime);
            }
            else
            {
                // Adding the difference sets speed exactly to the ground forward velocity, so a
                // free wheel rolls with the ground.
                speed += forwardVelocity;
            }
            // In contact, the graphic sits one radius above the hit point; airborne, it drops to
            // full extension.
            graphic.position = transform.position + dwn * (hit.distance - wheelRadius);
        }
        else
        {
            graphic.position = transform.position + dwn * suspensionRange;
        }
        // Degrees per step are 360 × speed / circumference × dt. Example: r = 0.6 gives a
        // circumference of about 3.77 m, so 3.77 m/s spins 360°/s, or 7.2° per 0.02 s step.
        graphic.Rotate((360 * (speed / wheelCircumference)) * Time.fixedDeltaTime, 0, 0);
    }
}
