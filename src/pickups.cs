/*
 * Spinning pickup crate. When a bullet, EMP blast, missile, plasma bullet or flame hits it, it
 * destroys itself, spawns a random token at its position, and pushes the token upward. It then
 * records and logs a weapon name for the chosen index.
 */
using UnityEngine;

public class pickups : MonoBehaviour {

    //Variables
    public MeshRenderer mesh;
	public float time_delay;
	public float change_alpha;
	public int weaponCode;
	public string weaponName;
	public bool hitted;
	public GameObject[] token;
	public GameObject itemRef;
	public int choice;
	
	// Use this for initialization
	void Start () {
		time_delay = 1.0f;
		weaponCode = 0;
		hitted = false;
	}

	// Update is called once per frame
	void Update () {
		transform.Rotate (1,1,0);
	}

	void OnCollisionEnter(Collision col){
		if (col.gameObject.tag == "bullet" || col.gameObject.tag == "EMPBlast" ||
			col.gameObject.tag == "missile" ||col.gameObject.tag == "plasmaBullet" || col.gameObject.tag == "flame") {
			// Integer Range excludes its maximum, so choice is 0 to 7: token needs at least eight
			// entries, each with a Rigidbody.
			choice = UnityEngine.Random.Range (0, 8);
			// Destroy takes effect at the end of the frame, so the lines below can still read this
			// object's transform.
			Destroy (gameObject);
			itemRef = Instantiate (token[choice]);
			itemRef.transform.position = transform.position;
			Rigidbody rb = itemRef.GetComponent<Rigidbody>();
			rb.AddForce(Vector3.up*100);


			hitted = true;
			checkWeapon (choice);
		}

	}
	public void checkWeapon(int code){
		weaponCode = code;

		// Choice 0 sets weaponCode but logs nothing; codes 4 and 7 both yield "Mine".
		if(weaponCode != 0){
			switch (weaponCode){
			case 1:
				weaponName = "seeker";
				break;
			case 2:
				weaponName = "EMP";
				break;
			case 3:
				weaponName = "Artillary";
				break;
			case 4:
				weaponName = "Mine";
				break;
			case 5:
				weaponName = "Plasma Cannon";
				break;
			case 6:
				weaponName = "Health";
				break;
			case 7: 
				weaponName = "Mine";
				break;
			default:
				weaponName = "Other";
				break;
			}
			Debug.Log("You Got "+ weaponName);
		}
	}

}
