/*
 * An empty ActiveAbility subtype; all its behaviour comes from its base.
 */
using UnityEngine;

public class EatAbility : ActiveAbility
{
}
