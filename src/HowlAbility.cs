/// <summary>
/// Registers itself as its own activator at start, so it stays active unless deactivated; each Act
/// sets a level-based cooldown multiplier (level 2 gives 50/60), adds 3 to the move delay and
/// raises endurance.
/// </summary>
public class HowlAbility : ActiveAbility
{
	private Endurance endurance;

	private MoveAbility move;

	public override void AbilityStart()
	{
		base.AbilityStart();
		this.endurance = base.GetAbility<Endurance>();
		this.move = base.GetAbility<MoveAbility>();
		base.AddActivator(this);
	}

	public override void Act()
	{
		base.Act();
		this.buttonCoolDown.CD_multiplier = (60f - 5f * this.level) / 60f;
		this.move.delay = this.move.delay + 3f;
		this.animal.animator.SetTrigger("howl");
		this.endurance.Value = this.endurance.Value + 9999999f;
	}
}
