/*
 * Component whose only member is an empty Main method.
 */
using UnityEngine;

[System.Serializable]
public class CreditOverTime : MonoBehaviour {

	

	
	public virtual void Main () {
	}
}
