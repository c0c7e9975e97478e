/*
 * Steers an animal by rotating and translating it each tick from moveDirection, and feeds the
 * movement into the animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwimAbility : MoveAbility { 

	public bool swimToPlayer;

    private Transform player;
	private SprintAbility sprint;
	public Button button;

	public override void AbilityStart ()
	{
		base.AbilityStart ();
		player = Player.Instance.transform;
		sprint = GetAbility<SprintAbility> ();
	}

	public override void Act ()
    {

        // The direction is clamped to unit length so that diagonal input does not exceed full
        // rotation speed.
        if (moveDirection.magnitude > 1)
            moveDirection.Normalize();

        animal.transform.Rotate(Vector3.right * -moveDirection.y * rotateSpeed * refreshTime, Space.Self);
        animal.transform.Rotate(Vector3.up * moveDirection.x * rotateSpeed * refreshTime, Space.World);

        // A zero z gives zero translation. Any other z moves forward at full speed, whatever its
        // size.
        if (moveDirection.z == 0)
        {

            animal.transform.Translate(animal.transform.forward * moveSpeed * speedMultiplyer * refreshTime * moveDirection.z, Space.World);


        }
        else
            animal.transform.Translate(animal.transform.forward * moveSpeed * speedMultiplyer * refreshTime, Space.World);


        // When turning strongly, the 0.3 offset is removed before blending toward z times speed
        // and added back afterwards.
        var motion = Mathf.Lerp(animal.animator.GetFloat("moveForward") - (Mathf.Abs(moveDirection.x) > 0.3f ? 0.3f : 0), moveDirection.z * speedMultiplyer, Time.deltaTime * 2);

        animal.animator.SetFloat("moveForward", motion + (Mathf.Abs(moveDirection.x) > 0.3f ? 0.3f : 0));
        animal.animator.SetFloat("rotate", moveDirection.x);

    }

	public void SetSwimToPlayer(bool on)
	{
		swimToPlayer = on;
	    if(on)
        {
			// Swimming to the player blocks sprinting until it is switched off.
			moveDirection.z = 1.5f;
			sprint.AddDeactivator(this);
			sprint.button.interactable = false;

        }
        else
        {
			moveDirection.z = 0.0f;
			sprint.RemoveDeactivator(this);
			sprint.button.interactable = true;

        }
	}

	/// <summary>
	/// Left empty, so movement comes only from Act.
	/// </summary>
	protected override void Move()
	{
	}
}
