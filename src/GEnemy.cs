using UnityEngine;

/// <summary>
/// A ground enemy. While active and alive it attacks the player every attackDelay seconds, each
/// attack costing one health point. After its last hit point it is dead, tells the GameManager
/// and is removed.
/// </summary>
public class GEnemy : MonoBehaviour
{
  public GameManager gameManager;
  public int health = 3;
  public float attackDelay = 1;
  float nextAttack = -1;
  bool isDead;

  public bool IsDead
  {
    get { return isDead; }
  }

  void Update()
  {
    // The first attack comes one full delay after the enemy appears.
    if(nextAttack < 0)
    {
      nextAttack = Time.time + attackDelay;
    }
    else if(Time.time >= nextAttack)
    {
      nextAttack += attackDelay;
      gameManager.HealthUpdate();
    }
  }

  void decrease_Health()
  {
    health--;
    if(health <= 0)
    {
      isDead = true;
      gameManager.Rebirth("Death");
      Destroy(gameObject);
    }
  }
}
