/*
 * A short visual effect attached to the main camera that drifts downward each frame, fades during
 * its second ten frames, then destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class BatteryRemovalEffect : MonoBehaviour
{
    private Material removalMaterial;
    private int endCounter;

    public virtual void Awake()
    {
        // Parenting to the camera makes the drift relative to the view.
        transform.parent = Camera.mainCamera.transform;
        removalMaterial = ((Renderer) this.GetComponent(typeof(Renderer))).material;
    }

    public virtual void Update()
    {
        Vector3 position = transform.localPosition;
        position.y -= .01f;
        transform.localPosition = position;

        // Counts frames, not seconds: counts 10 through 19 each drop alpha by 0.1, reaching about
        // zero before destruction on the twentieth update.
        if(endCounter>=10)
        {
            Color color = removalMaterial.color;
            color.a -= .1f;
            removalMaterial.color = color;
        }

        endCounter ++;
        if(endCounter>=20)
            Destroy(this.gameObject);
    }

}
