/*
 * Singleton rocket that hands drag-return and fire-finish events to assignable callbacks,
 * destroying its own object once firing ends.
 */
using UnityEngine;

public class BRocket : BaseRocket
{
    public static BRocket instance;
    public System.Action onReturn;
    public System.Action onFireComplete;

	void Awake () 
    {
        instance = this;
	}

    public override void ReturnRocket()
    {
        onReturn();
    }

    public override void OnFireComplete()
    {
        //Destroy the rocket
        Destroy(this.gameObject);
        // Destroy only takes effect at the end of the frame, so this callback still runs on a live
        // object.
        onFireComplete();
        
    }

}
