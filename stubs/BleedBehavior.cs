// Stand-in for the screen-blood image effect, which is not on this machine: the strength of the
// blood overlay, which the example host shows.
using UnityEngine;

public class BleedBehavior : MonoBehaviour
{
  public static float BloodAmount;
}
