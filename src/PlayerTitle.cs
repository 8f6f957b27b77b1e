/// <summary>
/// Pairs a title name with the lowest rank number that earns it.
/// </summary>
public struct PlayerTitle {
    public int rankRequirement;
    public string rankTitle;

	public PlayerTitle(string _title, int _rankRequirement) {
		rankTitle = _title;
		rankRequirement = _rankRequirement;
	}
}
