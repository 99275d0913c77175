/*
 * Clamps the object's position each frame to a rectangle on the XZ plane centred on the origin,
 * and adds elapsed time to a fire timer; life starts at totalLife.
 */
using UnityEngine;

public class PlayerBehaviour : MonoBehaviour
{
	public Vector2 limitSpace;

	public Transform meshPlayer;

	private int currentProjectil = 0;

	private float currentfireRate;

	public int totalLife;
	int currentLife;

	public GameObject explosionDie;

	public float timeInvencible;
	private float currentTimeInvencible;
	public float timeBlink;
	private float currentTimeToBlink;

	private bool inRespawn;

	public string namePlayer;

	// Use this for initialization
	void Start ()
	{
		currentLife = totalLife;
	}

	// Update is called once per frame
	void Update ()
	{


		Vector3 pos = transform.position;
		
				// limitSpace.x bounds x both ways and limitSpace.y bounds z; a limit of (5, 3)
				// keeps x in -5 to 5 and z in -3 to 3.
				if (pos.x > limitSpace.x) {
			pos.x = limitSpace.x;
		}
		
				if (pos.x < limitSpace.x * -1) {
			pos.x = limitSpace.x * -1;
		}
		
				if (pos.z > limitSpace.y) {
			pos.z = limitSpace.y;
		}
		
				if (pos.z < limitSpace.y * -1) {
			pos.z = limitSpace.y * -1;
		}
		
				transform.position = pos;
		

		currentfireRate += Time.deltaTime;
	}
}
