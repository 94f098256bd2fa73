using UnityEngine;

/// <summary>
/// Holds one weapon's magazine and reserve and fires its gun while GameManager.shooting is true,
/// one shot per fireRate interval. Its view object (the scope, or the muzzle on pistols) becomes
/// GameManager.current_weapon.
/// </summary>
public class WeaponController : MonoBehaviour
{
  public GameObject view, muzzle;
  public Transform crosshair;
  public float fireRate = 0.1f;
  public float distance = 200;
  public int currentbullet = 20;
  public int total = 100;
  public AudioSource sound;
  private float nextFire;

  void Awake()
  {
    GameManager.current_weapon = view;
  }

  public void RifleReload()
  {
    gameObject.animation.Play("Reload");
  }

  void LateUpdate()
  {
    if(GameManager.shooting == true)
    {
      if(Time.time > nextFire)
      {
        if(currentbullet > 0)
        {
          currentbullet--;
          muzzle.SetActive(true);
          nextFire = Time.time + fireRate;
          gameObject.animation.Play("Shoot");
          sound.Play();
          // Total divided by 20 shows whole magazines left, as after a reload.
          GameManager.bullet_Text.GetComponent<TextMesh>().text = currentbullet.ToString() + "/" + total/20;
          Ray ray = new Ray(crosshair.position, crosshair.forward);
          RaycastHit hit;
          if(Physics.Raycast(ray, out hit, distance) && (hit.transform.tag == "GEnemy" || hit.transform.tag == "Exploder"))
          {
            hit.transform.gameObject.SendMessage("decrease_Health");
          }
        }
        else
        {
          GameManager.Reload_text.text = "RELOAD";
          muzzle.SetActive(false);
        }
      }
    }
    else
    {
      muzzle.SetActive(false);
    }
  }
}
