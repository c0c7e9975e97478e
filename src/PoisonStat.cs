/*
 * A StatAbility subtype with no members of its own.
 */
using UnityEngine;

public class PoisonStat : StatAbility
{
}
