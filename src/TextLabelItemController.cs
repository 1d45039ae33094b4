/*
 * Every frame, sizes the box collider to the label's height, with maxHeight as a minimum, and
 * centers it below the top edge.
 */
using UnityEngine;

public class TextLabelItemController : MonoBehaviour
{
    public BoxCollider labelCollider;
    public UILabel label;
    public int maxHeight = 100;

    void Update()
    {
        // A label 60 high gives a height of 100 and a center y of -50. A label 140 high gives a
        // height of 140 and a center y of -70.
        float height = label.height < maxHeight ? maxHeight : label.height;
        labelCollider.center = new Vector3(labelCollider.center.x,-1*height/2, labelCollider.center.z);
        labelCollider.size = new Vector3(labelCollider.size.x,height,labelCollider.size.z);
    }
}
