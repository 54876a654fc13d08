[global::System.Serializable]
public partial class PlayerControls : global::UnityEngine.MonoBehaviour {
    public float speed;
    public global::UnityEngine.KeyCode moveLeft;
    public global::UnityEngine.KeyCode moveRight;
    public PlayerControls( ) => speed = 10;
    public virtual void Update( ) {
        float leftSpeed;
        global::UnityEngine.Vector2 leftVelocity;
        float rightSpeed;
        global::UnityEngine.Vector2 rightVelocity;
        int stopSpeed;
        global::UnityEngine.Vector2 stopVelocity;
        // moveLeft is checked first, so it wins when both keys are held. It sets x to -speed and
        // moveRight sets x to +speed, so with speed 10 x becomes -10 or 10.
        if (global::UnityEngine.Input.GetKey(moveLeft)) {
            leftSpeed = speed * -1;
            // Vector2 is a struct, so this is a copy; editing x alone does nothing until the copy
            // is assigned back, which keeps the current y.
            leftVelocity = rigidbody2D.velocity;
            float assignedX;
            leftVelocity.x = assignedX = leftSpeed;
            global::UnityEngine.Vector2 assignedVelocity;
            rigidbody2D.velocity = assignedVelocity = leftVelocity;
        } else if (global::UnityEngine.Input.GetKey(moveRight)) {
            rightSpeed = speed;
            rightVelocity = rigidbody2D.velocity;
            float assignedX;
            rightVelocity.x = assignedX = rightSpeed;
            global::UnityEngine.Vector2 assignedVelocity;
            rigidbody2D.velocity = assignedVelocity = rightVelocity;
        } else {
            // With no key held only x is zeroed, so gravity and jumps still act on y.
            stopSpeed = 0;
            stopVelocity = rigidbody2D.velocity;
            float assignedX;
            stopVelocity.x = assignedX = stopSpeed;
            global::UnityEngine.Vector2 assignedVelocity;
            rigidbody2D.velocity = assignedVelocity = stopVelocity;
        }
    }
}
