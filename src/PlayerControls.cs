using UnityEngine;

[System.Serializable]
public partial class PlayerControls : MonoBehaviour {
    public float speed = 10;
    public KeyCode moveLeft;
    public KeyCode moveRight;
    public virtual void Update() {
        // moveLeft is checked first, so it wins when both keys are held. It sets x to -speed and
        // moveRight sets x to +speed, so with speed 10 x becomes -10 or 10.
        if (Input.GetKey(moveLeft)) {
            // Vector2 is a struct, so this is a copy; editing x alone does nothing until the copy
            // is assigned back, which keeps the current y.
            Vector2 leftVelocity = rigidbody2D.velocity;
            leftVelocity.x = -speed;
            rigidbody2D.velocity = leftVelocity;
        } else if (Input.GetKey(moveRight)) {
            Vector2 rightVelocity = rigidbody2D.velocity;
            rightVelocity.x = speed;
            rigidbody2D.velocity = rightVelocity;
        } else {
            // With no key held only x is zeroed, so gravity and jumps still act on y.
            Vector2 stopVelocity = rigidbody2D.velocity;
            stopVelocity.x = 0;
            rigidbody2D.velocity = stopVelocity;
        }
    }
}
