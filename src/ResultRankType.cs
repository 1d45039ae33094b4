/// <summary>
/// Two rank scopes, with Local at 0 and Global at 1.
/// </summary>
public enum ResultRankType {
	Local = 0, 
	Global = 1
}
