/*
 * A Bar with no additions; it sets its Image fill as Bar does.
 */
using UnityEngine;

public class StatBar : Bar
{
}
