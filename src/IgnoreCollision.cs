using UnityEngine;

public class IgnoreCollision : MonoBehaviour {
    //sets Colliders to ignore collision to

    public Collider2D[] CollidersToIgnore;

    private Collider2D myCollider; //this collider

	/// <summary>
	/// Awake sets the ignore pairs before physics runs; this object must carry a Collider2D.
	/// </summary>
	void Awake () {
        myCollider = GetComponent<Collider2D>();
        foreach(var c in CollidersToIgnore){
            Physics2D.IgnoreCollision(myCollider, c, true);
        }
	}

}
