using UnityEngine;

/// <summary>
/// An enemy ship. After its last hit point it is dead, tells the GameManager and is removed.
/// </summary>
public class SpaceshipEnemy : MonoBehaviour
{
  public GameManager gameManager;
  public int health = 5;
  bool isDead;

  public bool IsDead
  {
    get { return isDead; }
  }

  void decrease_Health()
  {
    health--;
    if(health <= 0)
    {
      isDead = true;
      gameManager.ShipRebirth();
      Destroy(gameObject);
    }
  }
}
