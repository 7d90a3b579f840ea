using UnityEngine;

//this script causes the parent object to spin constantly
public class Rotate : MonoBehaviour
{
    public float Speed = 1;
    public bool Clockwise = true;

    // Update is called once per frame
    void Update()
    {
        // A positive Speed in degrees per second turns clockwise when viewed from above.
        if (Clockwise)
            transform.eulerAngles += Vector3.up * Speed * Time.deltaTime;
        else
            transform.eulerAngles += Vector3.down * Speed * Time.deltaTime;
    }
}
