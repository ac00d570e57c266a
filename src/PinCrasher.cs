/*
 * Knocks a pin away from the ball when it enters this trigger, giving it a velocity along the
 * ball-to-pin direction, scaled per axis and then overall by the pin constants.
 */
using UnityEngine;
using System.Collections;

public class PinCrasher : MonoBehaviour
{
	// BallScript sets the ball every frame.
	public		GameObject	ballObject		= null;

	// 触れたピンをボールから弾き飛ばす.
	void OnTriggerEnter( Collider other )
	{
		PinScript pin = other.GetComponent<PinScript>();
		Rigidbody body = other.GetComponent<Rigidbody>();
		if ( pin == null || body == null || ballObject == null )
		{
			return;
		}
		Vector3 direction = ( other.transform.position - ballObject.transform.position ).normalized;
		Vector3 velocity = new Vector3(
			direction.x * ConstantValues.Pin.BallImpactVelocityXtoZ,
			direction.y * ConstantValues.Pin.BallImpactVelocityY,
			direction.z * ConstantValues.Pin.BallImpactVelocityXtoZ );

		// Standing pins are kinematic and ignore velocity, so the pin is made dynamic before its
		// velocity is set.
		body.isKinematic = false;
		body.velocity = velocity * ConstantValues.Pin.BallImpactVelocity;
	}
}
