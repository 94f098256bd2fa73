/*
 * Fires two guns alternately while GameManager.shooting is true. LateUpdate checks swith to pick
 * the gun, and nextFire limits shots to one per fireRate seconds. Each shot uses a bullet, swaps
 * animations and muzzle flashes, plays the sound, updates the ammo text and casts a ray from the
 * crosshair. A hit on an object tagged GEnemy or Exploder gets a decrease_Health message.
 */
using UnityEngine;

public class move : MonoBehaviour 
{
	public GameObject Gun1 , Gun2 ;
	public GameObject muzzle1 , muzzle2;
	public Transform crosshair;
	public float animSpeed = 1.0f;
	public float fireRate = 0.1f;
	public float distance = 200;
	public int currentbullet = 10;
	public int total = 40;
	/// <summary>
	/// True means Gun1 fires next; every shot flips it, so the guns alternate.
	/// </summary>
	public bool swith ;
	public bool fire ;
	/// <summary>
	/// Earliest Time.time for the next shot: a shot at 5.0 with fireRate 0.1 blocks firing until
	/// after 5.1.
	/// </summary>
	private float nextFire;
	public AudioSource sound;

	void  Start()
	{
	
	}
	void LateUpdate()
	{
		if(GameManager.shooting == true)
		{
			if(Time.time > nextFire &&   swith == true)
			{
				if(currentbullet >  0)
				{
					currentbullet--;
					muzzle1.SetActive(true);
					nextFire = Time.time +  fireRate;
					swith = false ;
					Gun2.animation.Play("Idle");
					Gun1.animation.Play("Shoot");
					muzzle2.SetActive(false);
					sound.Play();
					Debug.DrawRay(crosshair.position, crosshair.forward*distance, Color.red);
					Ray ray = new Ray (crosshair.position , crosshair.forward);
					// total/10 is integer division, so with total 40 and 9 bullets left this shows
					// "9/4".
					GameManager.bullet_Text.GetComponent<TextMesh>().text = currentbullet.ToString() + "/" + total/10;
					RaycastHit hit;

					// Objects beyond distance along crosshair.forward are not hit.
					if(Physics.Raycast(ray, out hit , distance))
					if(hit.transform.tag ==  "GEnemy" || hit.transform.tag == "Exploder")
					{
						hit.transform.gameObject.SendMessage("decrease_Health");

					}
				}
				else
				{
					// nextFire is not advanced here, so this branch runs every frame until bullets
					// are added.
					GameManager.Reload_text.text = "RELOAD";
					muzzle1.SetActive(false);
					muzzle2.SetActive(false);
				}
			}
			else if( swith == false && Time.time > nextFire)
			{
				if(currentbullet > 0)
				{
					currentbullet--;
					muzzle2.SetActive(true);
					nextFire = Time.time +  fireRate;
					swith = true ;
					Gun2.animation.Play("Shoot");
					Gun1.animation.Play("Idle");
					muzzle1.SetActive(false);
					sound.Play();
					GameManager.bullet_Text.GetComponent<TextMesh>().text = currentbullet.ToString() + "/" + total/10;
					
					Debug.DrawRay(crosshair.position, crosshair.forward*distance, Color.red);
					Ray ray = new Ray (crosshair.position , crosshair.forward);
					
					RaycastHit hit;
					if(Physics.Raycast(ray, out hit , distance))
					if(hit.transform.tag ==  "GEnemy")
					{
						hit.transform.gameObject.SendMessage("decrease_Health");
					}
					else if(hit.transform.tag == "Exploder")
					{
						hit.transform.gameObject.SendMessage("decrease_Health");
					}
				}
				else
				{
					GameManager.Reload_text.text = "RELOAD";
					muzzle1.SetActive(false);
					muzzle2.SetActive(false);
				}
			}
		}
		else
		{
			// Hides both flashes so none stays lit after shooting stops.
			muzzle1.SetActive(false);
			muzzle2.SetActive(false);
		}
	}
}
