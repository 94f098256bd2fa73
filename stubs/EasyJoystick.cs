// Stand-in for the EasyJoystick on-screen joystick, which is not on this machine: its turning
// speed follows the saved "sensitivity".
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
  public float maxSpeed = 100;
  public float speed;

  void Awake() { UpdateSpeed(); }

  public void UpdateSpeed() { speed = maxSpeed * PlayerPrefs.GetFloat("sensitivity"); }
}
