using UnityEngine;

public class Bot : Animal
{
	public static bool back;

	protected override void Awake()
	{
		base.Awake();
		// The menu has no BotManager, so bots there stay unlisted.
		if (BotManager.Instance != null)
		{
			BotManager.Instance.bots.Add(this);
		}
	}

	void OnDestroy()
	{
		// On scene unload the manager may already be gone.
		if (BotManager.Instance != null)
		{
			BotManager.Instance.bots.Remove(this);
		}
	}
}
