/*
 * Spins the object around any chosen local axes at a fixed rate.
 */
using UnityEngine;

public class EffectRotation : MonoBehaviour {
    public bool xRotate;
    public bool yRotate;
    public bool zRotate;

    public float Speed = 10;


    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Each selected axis gains Speed degrees per second of local Euler angle, so Speed 10 with a
    /// 0.02 s frame adds 0.2 degrees; with no axis selected the transform is left untouched.
    /// </summary>
    void LateUpdate() {
        if (xRotate || yRotate || zRotate)
        {
            float tempX = 0f;
            float tempY = 0f;
            float tempZ = 0f;
            if (xRotate)
            {
                tempX = Time.deltaTime * Speed;
            }

            if (yRotate)
            {
                tempY = Time.deltaTime * Speed;
            }

            if (zRotate)
            {
                tempZ = Time.deltaTime * Speed;
            }

            transform.localEulerAngles += new Vector3(tempX, tempY, tempZ);
        }
    }
}
