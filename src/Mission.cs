using System;

[Serializable]
public class Mission {

	public TaskType type;
	public int goal;
	public int progress;

	/// <summary>
	/// Advances every mission of that type, never past its goal.
	/// </summary>
	public static void Progress (TaskType type, int amount) {

		foreach (Mission mission in MissionManager.Instance.missions) {

			if (mission.type == type)
				mission.progress = Math.Min (mission.progress + amount, mission.goal);
		}
	}
}
