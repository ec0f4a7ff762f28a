/*
 * Drives one falling object the player keeps in the air by clicking it: plain items and shuttles
 * score, obstacles cost a chance, and power-ups grant their effect. Progress lives in handler's
 * static fields, which every instance reads and writes. Once disabled, an object fades out and
 * destroys itself after its sound ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class tap : MonoBehaviour
{
	private bool disable;
	[System.NonSerialized]
	public static int multiplyScore = 1;
	public bool obstacle;
	public bool powerUp;
	public Power powerUpType;
	public bool shuttle;
	public string shuttleType;
	public Texture shuttleBlue;
	public Texture shuttleRed;

	// Use this for initialization
	public virtual void Start ()
	{
		rigidbody.AddTorque(new Vector3(Random.Range(-100,100),Random.Range(-100,100),Random.Range(-100,100)));

		// Both checks run in order, so a value above 0.9 lets red overwrite blue: about 10% of
		// shuttles are blue, 10% red, the rest plain.
		float random = Random.value;
		if (shuttle)
		{
			if (random > 0.8f)
			{
				renderer.material.mainTexture = shuttleBlue;
				shuttleType = "blue";
			}
			if (random > 0.9f)
			{
				renderer.material.mainTexture = shuttleRed;
				shuttleType = "red";
			}
		}
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		if (!string.IsNullOrEmpty(shuttleType))
		{
			// Pushing along the current velocity keeps colored shuttles speeding up until the cap
			// of 5 for blue or 7 for red.
			rigidbody.AddForce(rigidbody.velocity * 2);
			if (shuttleType == "blue")
				if (rigidbody.velocity.magnitude > 5)
					rigidbody.velocity = rigidbody.velocity.normalized * 5;
			if (shuttleType == "red")
				if (rigidbody.velocity.magnitude > 7)
					rigidbody.velocity = rigidbody.velocity.normalized * 7;
		}
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				// Distance is measured in the XY plane only; a click counts within 1.1 units of
				// the object's center.
				float dist = Vector2.Distance( new Vector2(hit.point.x,hit.point.y), new Vector2(transform.position.x,transform.position.y));
				if (dist < 1.1f)
					if (!disable)
						if (rigidbody.velocity.y < 0)
						{
							rigidbody.velocity = Vector3.zero;
							rigidbody.AddTorque(new Vector3(Random.Range(-100,100),Random.Range(-100,100),Random.Range(-100,100)));
							// Upward force is 100 times gravity's magnitude; with gravity of -9.81
							// that is 981, plus a random sideways push.
							rigidbody.AddForce(Random.Range(-100,100), 100 * -Physics.gravity.y, 0);
							if (audio)
								audio.Play();
							if (obstacle)
							{
								handler.chance--;
								GameObject.FindGameObjectWithTag("Floor").audio.Play();
							}
							else if (powerUp)
							{
								if (powerUpType == Power.chance)
									getChance();
								if (powerUpType == Power.time)
									getTime();
								if (powerUpType == Power.clear)
									StartCoroutine(getClear());
								disable = true;
							}
							else
							{
								handler.tap++;
								if (string.IsNullOrEmpty(shuttleType))
									handler.score += 10;
								if (shuttleType == "blue")
									handler.score += 20;
								if (shuttleType == "red")
									handler.score += 30;
							}
						}
			}
		}
		// handler.clear stays true for only two frames, long enough for every instance's Update to
		// see it and start fading.
		if (handler.clear) disable = true;
		if (handler.clearObs && obstacle) disable = true;
		
		if (disable)
		{
			Color color = renderer.material.color;
			// Alpha drops 0.02 per frame, so a fully opaque object needs 50 frames to reach zero.
			color.a -= 0.02f;
			renderer.material.color = color;
			if (renderer.material.color.a <= 0 && (!audio || !audio.isPlaying))
				Destroy(gameObject);
		}
	}
	
	public virtual void getChance()
	{
		handler.chance++;
		handler.score += 50;
	}
	public virtual void getTime()
	{
		handler.slow = 2;
		handler.score += 50;
	}
	public virtual IEnumerator getClear()
	{
		handler.score += 50;
		handler.clear = true;
		handler.inventory = 0;
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		handler.clear = false;
	}
	public virtual IEnumerator setMultiplier()
	{
		multiplyScore = 2;
		yield return new WaitForSeconds(5);
		multiplyScore = 1;
	}
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		// Only the first floor contact of a live object counts: a dropped plain item costs a
		// chance and an inventory unit.
		if (collision.gameObject.name == "Floor" && !disable)
		{
			if (!obstacle && !powerUp)
			{
				disable = true;
				if (collision.gameObject.audio)
					collision.gameObject.audio.Play();
				handler.chance--;
				handler.inventory--;
			}
			if (powerUp)
				disable = true;
		}
		
		// Obstacles bounce back up on any collision, including with the floor.
		if (obstacle)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.AddTorque(new Vector3(Random.Range(-100,100),Random.Range(-100,100),Random.Range(-100,100)));
			rigidbody.AddForce(Random.Range(-100,100), 100 * -Physics.gravity.y, 0);
			if (audio)
				audio.Play();
		}
		if (!powerUp)
			if (rigidbody.velocity.magnitude > 3)
				if (audio)
					audio.Play();
	}
}
