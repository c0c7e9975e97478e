/*
 * Moves an animal a small step toward the point stored in moveDirection on each Act, turning its
 * forward toward that point. When a ray ahead hits something, the animal turns and moves again
 * from slightly farther forward. The x and y of the same vector also drive the "rotate" and
 * "moveForward" animator values. Update separately estimates speed from the change in position to
 * start or stop a movement sound.
 */
using UnityEngine;

public class MoveAbility : PassiveAbility
{
    public Vector3 moveDirection;

    public float moveSpeed = 2;
    public float speedMultiplyer = 1;

    public float rotateSpeed = 90;

    public float maxMoveBackSpeed = 0.3f;

    Player _player;
    Rigidbody rb;
    PathFindAbility pathFind;

    public bool acceptVelocity;

    bool back;

    public AudioClip moveSound;
    bool moveSoundPlaying;

    public override void AbilityStart()
    {
        base.AbilityStart();
        _player = GetComponent<Player>();
        rb = GetComponent<Rigidbody>();
        pathFind = GetAbility<PathFindAbility>();
    }

    public override void Act()
    {
        base.Act();        
        CheckMoveDirection();
        Move();

        UpdateAnimation();        
    }

    Vector3 lastPosition;
    float velocity;
    protected virtual void Update()
    {
        if (moveSound!=null)
        {
            // Speed is the squared distance moved since the last frame divided by refreshTime. The
            // sound starts above 0.3 and stops below 0.2, and in between it keeps its current
            // state.
            velocity = (lastPosition - animal.transform.position).sqrMagnitude / refreshTime;
            if (velocity > 0.3f)
            {
                if (!moveSoundPlaying)
                {
                    // The moveSoundPlaying flag stops the one-shot from being started again every
                    // frame, and the sound plays at volume scale 10.
                    animal.audioSource.PlayOneShot(moveSound, 10);
                    moveSoundPlaying = true;
                }
            }
            else if (velocity<0.2f)
            {
                // Stop halts everything on that audio source, not only the move sound.
                if (animal.audioSource.isPlaying && moveSoundPlaying)
                {
                    moveSoundPlaying = false;
                    animal.audioSource.Stop();                    
                }                
            }            
        }
        lastPosition = animal.transform.position;
    }

   

    protected virtual void Move()
    {
        Vector3 direction = moveDirection - transform.position;
        animal.transform.forward =  Vector3.Lerp(animal.transform.forward, direction, refreshTime * 4);

        // Each call moves the animal at most refreshTime units toward the target.
        animal.transform.position = Vector3.MoveTowards(transform.position, moveDirection, refreshTime);

        RaycastHit hit;
        // The ray starts 1 unit ahead of and 3 units above the animal, points forward and reaches
        // 5 units.
        Ray testWallsRay = new Ray(transform.position + transform.forward + transform.up * 3, transform.forward);
        if (Physics.Raycast(testWallsRay, out hit, 5))
        {
            // The turn is 180 × refreshTime degrees about the up axis, so a refreshTime of 0.1
            // turns 18°.
            animal.transform.Rotate(transform.up * 180 * refreshTime);
            animal.transform.position = Vector3.MoveTowards(transform.position + transform.forward * 0.05f, moveDirection, refreshTime);
        }
    }

    protected virtual void CheckMoveDirection()
    {
        if (moveDirection.y < 0)
        {
            // Backward input is scaled by maxMoveBackSpeed, so y = -1 becomes -0.3. The scaling
            // repeats on each call while y stays negative.
            moveDirection.y = moveDirection.y * maxMoveBackSpeed;
        }
    }

    protected void UpdateAnimation()
    {
        // The animator value moves toward its target by Time.deltaTime × 12 of the gap per frame,
        // which is 0.2 at 60 frames per second.
        float animationForwardValue = Mathf.Lerp(animal.animator.GetFloat("moveForward"), moveDirection.y * speedMultiplyer, Time.deltaTime * 12);
        animal.animator.SetFloat("moveForward", animationForwardValue);        
        animal.animator.SetFloat("rotate", moveDirection.x);       
    }

    

    
}
