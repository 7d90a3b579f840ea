using UnityEngine;

//this script causes the gameobject to which it is attached to move in random directions
public class SantaMovement : MonoBehaviour
{
    void Update()
    {
        Vector3 direction;
        // The int overload of Range excludes the maximum, so the result is 0 to 3 and the default
        // case is never reached.
        switch(Random.Range(0, 4))//a random directional vector from a switch statement
        {
            default: direction = Vector3.zero; break;
            case 0: direction = Vector3.forward;break;
            case 1: direction = Vector3.back;break;
            case 2: direction = Vector3.left;break;
            case 3: direction = Vector3.right;break;
        }

        // The step is 0.2 units a frame and does not use deltaTime, so the speed depends on the
        // frame rate.
        direction /= 5;//reducing sensitivity

        // Translate moves in local space, so the steps follow the object's rotation.
        transform.Translate(direction);//moving the object this script is attached to
    }
}
