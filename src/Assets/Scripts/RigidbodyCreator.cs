/*
 * Adds a kinematic Rigidbody to its own GameObject only when none is attached, and destroys the
 * attached one on request.
 */
using UnityEngine;

[System.Serializable]
public class RigidbodyCreator : MonoBehaviour{
    
    public virtual void AddRigidbody() {
        if (!rigidbody) {
            Rigidbody newRigidbody = (Rigidbody)transform.gameObject.AddComponent(typeof(Rigidbody));
            newRigidbody.isKinematic = true;
        }
    }
    
    public virtual void RemoveRigidbody() {
        if (rigidbody) Object.Destroy(rigidbody);
    }
}
