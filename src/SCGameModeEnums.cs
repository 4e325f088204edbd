/// <summary>
/// Mode returned by SCGameState.getGameMode. Normal, Mine, Production and City all name the
/// player's own farm and share the value 0: callers compare getGameMode() with 0 for "own game",
/// SCDeltaManager saves objects only in Mine, and trees, the mine and the dock answer taps only in
/// Production.
/// </summary>
public enum sc_kGameMode
{
	sc_kGameModeNormal = 0,
	sc_kGameModeMine = sc_kGameModeNormal,
	sc_kGameModeProduction = sc_kGameModeNormal,
	sc_kGameModeCity = sc_kGameModeNormal,
	sc_kGameModeVisitingNeighbor = 1
}
