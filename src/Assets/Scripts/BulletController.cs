using UnityEngine;

// A shot bullet: flies with its speed and the wind until it has come as far as the hit position
public class BulletController : MonoBehaviour
{
	public Camera bulletFollowCamera;
	public bool isLastBullet;
	public bool isFlying;
	Vector3 velocity;
	Vector3 startPosition;
	float hitDistance;

	public void ShotBullet(Vector3 bulletVelocity, float addBulletSpeed, Vector3 windVelocity, bool isLastBullet, Vector3 hitPosition)
	{
		velocity = bulletVelocity * (1.0f + addBulletSpeed) + windVelocity;
		this.isLastBullet = isLastBullet;
		startPosition = transform.position;
		hitDistance = (hitPosition - startPosition).magnitude;
		isFlying = true;
	}

	void Update()
	{
		if (!isFlying)
		{
			return;
		}
		transform.position = transform.position + velocity * Time.deltaTime;
		isFlying = (transform.position - startPosition).magnitude < hitDistance;
		if (bulletFollowCamera != null)
		{
			bulletFollowCamera.transform.position = transform.position;
		}
	}
}
