/// <summary>
/// Mission kinds; Mission.Progress advances only missions whose type matches.
/// </summary>
public enum TaskType {
	MoveFemaleToHome,
	MakeAChild,
	GrowAChild
}
