/*
 * Drives the demo camera one physics step at a time. A script sets public fields to choose a look
 * mode and a move mode, and to set velocities, offsets and a target. FixedUpdate then turns these
 * into a new rotation and position, easing toward each by a smoothing fraction. It adds a random
 * shake on top and undoes it at the start of the next step. The remaining methods switch or tune
 * the GlowEffect, Bloom and PartyTime components on the same object.
 */
using UnityEngine;

public class DemoCamera : MonoBehaviour
{
	public Transform target;
	public float cameraShake;
	public CameraMoveMode moveMode = CameraMoveMode.Move;
	public CameraLookMode lookMode = CameraLookMode.RotateWorld;
	public Vector3 positionOnCurve = Vector3.zero;
	public Vector3 velocityOnCurve = Vector3.zero;
	public Vector3 moveVelocity = Vector3.zero;
	public Vector3 moveAccel = Vector3.zero;
	public Vector3 targetOffset = Vector3.zero;
	public Vector3 rotationVelociy = Vector3.zero;
	public Vector3 rotationOffsetLocal = Vector3.zero;
	public float accelKillMultiplier = .99f;
	public float cameraShakeFade = 1f;
	/// <summary>
	/// Holds the shake applied at the end of the last step, so the next step can undo it before
	/// computing the real motion.
	/// </summary>
	private Vector3 shake = Vector3.zero;
	public float moveSmoothing = 0.1f;
	public float rotationSmoothing = 0.05f;

	/// <summary>
	/// Unlike the field initializers, this sets both smoothing factors to 0.25, and it leaves
	/// cameraShakeFade unchanged.
	/// </summary>
	public void Reset()
	{
		moveMode = CameraMoveMode.Move;
		lookMode = CameraLookMode.RotateWorld;
		positionOnCurve = Vector3.zero;
		moveVelocity = Vector3.zero;
		targetOffset = Vector3.zero;
		rotationVelociy = Vector3.zero;
		rotationOffsetLocal = Vector3.zero;
		velocityOnCurve = Vector3.zero;
		moveAccel = Vector3.zero;
		accelKillMultiplier = .99f;
		cameraShake = 0f;
		moveSmoothing = 0.25f;
		rotationSmoothing = 0.25f;
	}

	void FixedUpdate()
	{
		// Removes last step's shake first, so shake rotations are not built into the camera's
		// rotation.
		transform.Rotate(-shake);
		
		positionOnCurve += velocityOnCurve*Time.fixedDeltaTime;
		
		// Keeps the rotation from before this step's rotation changes, so the Slerp below eases
		// from it.
		Quaternion tempRot = transform.rotation;
		Quaternion desiredRot = transform.rotation;
		
		// determine rotation
		if (lookMode == CameraLookMode.RotateLocal) {
			transform.Rotate( rotationVelociy, Space.Self );
			
			desiredRot = transform.rotation;
		} else if (lookMode == CameraLookMode.RotateWorld) {
			transform.Rotate( rotationVelociy, Space.World );
			
			desiredRot = transform.rotation;
		} else if (lookMode == CameraLookMode.LookAtTarget) {	
			transform.LookAt(target);
			
			desiredRot = transform.rotation;
		} else if (lookMode == CameraLookMode.SameAsTarget) {	
			// Only this mode leaves the transform alone and copies the target's rotation.
			desiredRot = target.rotation;
		}
		
		desiredRot *= Quaternion.Euler(rotationOffsetLocal);
		
		// Moves this fraction of the way each step; with 0.25, a 40 degree gap closes by 10
		// degrees.
		transform.rotation = Quaternion.Slerp(tempRot, desiredRot,rotationSmoothing);
				
		Vector3 desiredPos = transform.position;
		
		// determine position
		if (moveMode == CameraMoveMode.Move) {
			moveVelocity += moveAccel*Time.fixedDeltaTime;
			desiredPos = transform.position + moveVelocity*Time.fixedDeltaTime;
			moveAccel *= accelKillMultiplier;
		}
		
		if (moveMode == CameraMoveMode.MoveLocal) {
			// Accel and velocity are read as camera-local directions and turned into world space
			// each step.
			moveVelocity += transform.TransformDirection(moveAccel)*Time.fixedDeltaTime;
			desiredPos = transform.position + transform.TransformDirection(moveVelocity)*Time.fixedDeltaTime;
			moveAccel *= accelKillMultiplier;
		} else if (moveMode == CameraMoveMode.OffsetFromTargetInCameraSpace) {
			targetOffset += moveVelocity*Time.fixedDeltaTime;
			// Builds the offset along the camera's own current axes around the target's position.
			desiredPos = target.position + transform.up*targetOffset.y + transform.right*targetOffset.x + transform.forward*targetOffset.z;
		} else if (moveMode == CameraMoveMode.OffsetFromTargetInObjectSpace) {
			targetOffset += moveVelocity*Time.fixedDeltaTime;
			desiredPos = target.TransformPoint(targetOffset);
		}
		
		// Eases position the same way as rotation: with moveSmoothing 0.25 and a 4 unit gap, the
		// camera moves 1 unit.
		transform.position -= (transform.position-desiredPos)*moveSmoothing;

		shake = Random.onUnitSphere*cameraShake;
		transform.Rotate(shake);

		// Multiplies the shake each step; a value below 1 fades it out, and 1 keeps it constant.
		cameraShake *= cameraShakeFade;
	}
	
	public void PositionLikeObject(GameObject target) {
		transform.position = target.transform.position;
		transform.rotation = target.transform.rotation;	
	}
	
	/// <summary>
	/// Runs one full FixedUpdate with both smoothing factors at 1, so the camera lands on its
	/// desired pose. Velocity, acceleration and shake still advance once. The original smoothing
	/// values are then restored.
	/// </summary>
	public void SnapToTarget() {
		float tempMove = moveSmoothing;
		float tempRotate = rotationSmoothing;
		moveSmoothing = 1;
		rotationSmoothing = 1;
		
		FixedUpdate();
		
		moveSmoothing = tempMove;
		rotationSmoothing = tempRotate;
	}
	
	/// <summary>
	/// Passing true turns both effects off, and false turns them on.
	/// </summary>
	public void ToggleDarkness(bool enable)
	{
		GetComponent<GlowEffect>().enabled = !enable;
		GetComponent<Bloom>().enabled = !enable;
	}
	
	public void SetGlow(float glow)
	{
		GetComponent<GlowEffect>().glowTint = Color.white*glow;
	}
	
	public void SetBloom(bool enable)
	{
		GetComponent<Bloom>().enabled = enable;
	}
	
	public void GotoCredits()
	{
		GetComponent<GlowEffect>().enabled = true;
		GetComponent<Bloom>().enabled = false;
		SetGlow(0.5f);
	}
	
	/// <summary>
	/// Shake sets the starting amount, which FixedUpdate then multiplies by the fade factor each
	/// step.
	/// </summary>
	public void Shake(float shakeAmount, float shakeFadeMultiplier)
	{
		cameraShake = shakeAmount;
		cameraShakeFade = shakeFadeMultiplier;
	}
	
	public void PartyTime(float alpha, float intensity, int tiles, int speed)
	{
		var ptScript = GetComponent<PartyTime>();
		ptScript.enabled = true;
		ptScript.alpha = alpha;
		ptScript.intensity = intensity;
		ptScript.tiles = tiles;
		ptScript.speed = speed;
	}
	
	public void PartyTimeIsOVER()
	{
		GetComponent<PartyTime>().enabled = false;
	}
}
