using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LineScript : MonoBehaviour
{
	public float lineDrawSpeed = 6f;
	LineRenderer line;
	float counter;
	float dist;

	Vector3 origin;
	Vector3 destination;
	public static float distance = 15f;
	CapsuleCollider capsule;
	public float lineWidth;

	public SpriteRenderer bg1;
	public SpriteRenderer bg2;
	public SpriteRenderer bg3;

	int count;


	// Use this for initialization
	void Start()
	{
		// Get the line used to draw the trace manually
		line = this.gameObject.GetComponent<LineRenderer>();
		line.SetPosition(0, origin);
		// Both points are still zero here, so dist is 0 until the first idle frame sets them.
		dist = Vector3.Distance(origin, destination);

		line.enabled = false;
	}

	void Update()
	{

		if (PlayerAction.showLine)
		{
			// The sound starts once, on the frame the line appears.
			if (!line.enabled)
				audio.Play();

			// extends the line from the origin towards the destination based on the draw speed
			line.enabled = true;
			if (counter < dist)
			{
				// With lineDrawSpeed 6 each frame adds about 0.0167. Lerp clamps at 1, so the beam
				// reaches full length after about 60 frames.
				counter += .1f / lineDrawSpeed;

				float x = Mathf.Lerp(0, dist, counter);

				Vector3 a = origin;
				Vector3 b = destination;

				Vector3 newPos = x * Vector3.Normalize(b - a) + a;
				line.SetPosition(1, newPos);

				//the hurt colliders
				if (count < 12)
				{
					BoxCollider2D shot = this.gameObject.AddComponent<BoxCollider2D>();
					// Integer division places two colliders at each offset: count 0 and 1 sit at x
					// 0, count 2 and 3 at x 1, and so on up to x 5 for the twelfth.
					shot.center = new Vector2(count / 2, 0);
					shot.size = new Vector2(1, 1);
					shot.isTrigger = true;
					
					
				}
				count++;
			}
		}
		else
		{
			line.enabled = false;
			counter = 0f;
			// The origin is re-read every idle frame, so the next beam starts from the player's
			// current position.
			origin = transform.position;
			destination = new Vector3 (origin.x + distance, origin.y, origin.z);
			line.SetPosition(0, origin);
			dist = Vector3.Distance(origin, destination);

			//destroy a boxcollider attached to the player
			if(GetComponent<BoxCollider2D>() != null)
			{
				// Only one collider goes per frame, so clearing all twelve takes twelve idle
				// frames. The backgrounds are reset each of those frames.
				Destroy(GetComponent<BoxCollider2D>());
				bg1.color = Color.white;
				bg2.color = Color.white;
				bg3.color = Color.white;
			}
			count = 0;
		}
	}

	IEnumerator FireLaser()
	{
		line.enabled = true;
		
		while (PlayerAction.showLine)
		{
			Ray ray = new Ray (transform.position, transform.right);
			line.SetPosition (0, ray.origin);
			
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 100))
			{
				line.SetPosition (1, hit.point);
				if (hit.rigidbody)
					hit.rigidbody.AddForceAtPosition (transform.right, hit.point);
			} 
			else 
				line.SetPosition (1, ray.GetPoint (60));
			
			yield return new WaitForSeconds(2);
		}
		line.enabled = false;
		
	}
}
