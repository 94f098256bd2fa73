/*
 * Bobs the object along local y around its starting position: timer advances bobbingSpeed radians
 * per second and wraps at 2π, and its sine times bobbingAmount gives the offset.
 */
using UnityEngine;

public class HeadBobber : MonoBehaviour 
{
    public float bobbingSpeed = 0.18f;
    public float bobbingAmount = 0.2f;
    float timer = 0;
	private float waveslice = 0;
	private Vector3 midpoint;
	
	void Start () 
    {
		midpoint = transform.localPosition;	
	}
	
	void Update () {
		waveslice = Mathf.Sin(timer);
		timer += bobbingSpeed*Time.deltaTime;
		
		if (timer > Mathf.PI * 2) {
			timer -= (Mathf.PI * 2);
        }
		
		if (waveslice != 0) 
        {
		    float translateChange =  waveslice * bobbingAmount;
			transform.localPosition = new Vector3(midpoint.x, midpoint.y+translateChange, midpoint.z);
		} 
		else 
        {	
			transform.localPosition = new Vector3(midpoint.x, midpoint.y, midpoint.z);
        }
	}
}
