using UnityEngine;

public class ThrowSimulation : MonoBehaviour
{
    public float firingAngle = 45.0f;
    public Transform Target, Projectile;
    private Transform myTransform;
    public float gravity = 9.8f;
    // Use this for initialization
    void Awake()
    {
        myTransform = transform;
    }

    void Start()
    {

    }





    /// <summary>
    /// Launch velocity that lands on target at the given elevation in degrees. It reads
    /// Physics.gravity, not the gravity field.
    /// </summary>
    Vector3 BallisticVel(Transform target, float angle)
    {
        Vector3 dir = target.position - transform.position; // get target direction
        float h = dir.y; // get height difference
        dir.y = 0; // retain only the horizontal direction
        float dist = dir.magnitude; // get horizontal distance
        float a = angle * Mathf.Deg2Rad; // convert angle to radians
        dir.y = dist * Mathf.Tan(a); // set dir to the elevation angle
        dist += h / Mathf.Tan(a); // correct for small height differences
        /* calculate the velocity magnitude */
        float vel = Mathf.Sqrt((dist* Physics.gravity.magnitude) / Mathf.Sin(2 * a));
        return vel * dir.normalized;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
