/*
 * Turns the object by -2 degrees about z each physics step and prints when its z angle equals
 * exactly 2.
 */
using UnityEngine;

public class TEstRot : MonoBehaviour
{
    int value;
    
    
    
    void Start()
    {
        
    }


    void FixedUpdate()
    {
        transform.Rotate(0, 0, -2);

        if(transform.eulerAngles.z == 2)
        {
            print("aaa");
        }
    }
}
