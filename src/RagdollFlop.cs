using UnityEngine;

public class RagdollFlop : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// The force is applied to the first child of the first child, so the ragdoll hierarchy must
    /// keep that body there.
    /// </summary>
    public void FlopRagDoll(Vector3 hitDirection)
    {     
        // Apply impact to rigidbody
        gameObject.transform.GetChild(0).GetChild(0).GetComponent<Rigidbody>().AddForce(hitDirection * 5000);
    }


    public void ExplosiveRagDoll(Vector3 explode)
    {       // Apply impact to rigidbody
        // Explosion force 30 with radius 10 around the given point.
        gameObject.transform.GetChild(0).GetChild(0).GetComponent<Rigidbody>().AddExplosionForce(30, explode, 10);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
