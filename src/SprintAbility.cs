/*
 * Toggles a sprint that scales the speed of the listed swim abilities by a per-level multiplier
 * while draining endurance each tick. Act locks the swim button while sprinting and forces Disable
 * once endurance runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class SprintAbility : PassiveAbility {

	public bool isSprintActivated;
	public Button button;
	public float[] perLevelSpeedMultipliers;
	[SerializeField]
	private SwimAbility[] moveAbilitys;	
	public float enduranceDecrease = 20;
	private Endurance endurance;
	private float startTime;
	private SwimAbility swim;

	// Use this for initialization
	public override void AbilityStart () {
		base.AbilityStart();
		endurance = GetAbility<Endurance>();
		this.swim = GetAbility<SwimAbility> ();
	}

	public void Enable(){
		// A sprint starts only when endurance is above zero and no sprint is already on.
		if (!isSprintActivated && endurance.Value > 0) {
			isSprintActivated = true;

				if (moveAbilitys.Length >= 1) {
					for (int i = 0; i < moveAbilitys.Length; i++) {
					
						moveAbilitys [i].moveDirection.z = 1; 
						// Disable divides by the same factor. For example, a factor of 1.5 takes a
						// speed of 1 to 1.5 and back to 1, as long as level has not changed in
						// between.
						moveAbilitys [i].speedMultiplyer *= perLevelSpeedMultipliers [level];

					}
				} else {
				
					moveAbilitys [0].speedMultiplyer *= perLevelSpeedMultipliers [level];
					
				}
			
			}
		}
	

	public void Disable(){
		if (isSprintActivated) {
			if(moveAbilitys.Length > 1){
					for (int i = 0; i < moveAbilitys.Length; i++) {
						moveAbilitys[i].speedMultiplyer /=  perLevelSpeedMultipliers [level] ;
					} 
			}
			else
				moveAbilitys[0].speedMultiplyer /=  perLevelSpeedMultipliers [level];
			active = false;
			isSprintActivated = false;
			animal.animator.SetBool ("nitro", false);
			// The first listed ability is also stopped and reset to a speed of exactly 1.
			moveAbilitys [0].moveDirection.z = 0;
			moveAbilitys [0].speedMultiplyer = 1;
	}
	}

	public override void Act () {
		base.Act ();
		if (isSprintActivated) {

			// The drain scales with tick length: at enduranceDecrease 20, a refreshTime of 0.1 takes 2
			// endurance per tick.
			endurance.Change (-enduranceDecrease * refreshTime);
			animal.animator.SetBool("nitro",true);
			swim.button.interactable = false;

		}
		if (!isSprintActivated) {
		
			swim.button.interactable = true;
		}

		// At zero endurance the sprint button is disabled. Calling Disable then ends an active
		// sprint and changes nothing otherwise.
		if (endurance.Value <= 0) {

			button.interactable = false;
			Disable ();

		} else 
			button.interactable = true;

		
	}
}
