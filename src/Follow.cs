using UnityEngine;

//this script follows the position rotation and scale of a gameobject (if needed). do not use if the transform.parent of the object is assigned already
public class Follow : MonoBehaviour
{
    /// <summary>
    /// Copying world values every frame overrides any parent movement, which is why this must not
    /// be combined with a parent.
    /// </summary>
    public Transform Follower;
    public Transform Target;
    /// <summary>
    /// Each axis can be toggled on its own.
    /// </summary>
    public bool Position = true;
    public bool Rotation = true;
    public bool Scale;

    // Update is called once per frame
    void Update()
    {
        if (Target == null || Follower == null)//if not target or follower is present
            return;

        if (Position)//if position is needed
            Follower.position = Target.position;
        if (Rotation)//if rotation is needed
            Follower.eulerAngles = Target.eulerAngles;
        if (Scale)//if scale is needed
            Follower.localScale = Target.localScale;
    }
}
