/*
 * A PassiveAbility with no members; it adds nothing to its base.
 */
using UnityEngine;

public class PeacefulAbility : PassiveAbility 
{
}
