using Midabex.Configuration;

/// <summary>
/// Looks up the leaderboard ID for a mission in three steps. The difficulty picks the table: Facil
/// selects idModoRey and any other difficulty selects idModoEmperador. The period enum's integer
/// value picks a row, and the mission number picks the entry in that row. Each table has four rows
/// of six IDs. On Facil, a period with value 1 and mission 2 returns idModoRey[1][2], while mission
/// 6 or a period value of 4 or more returns string.Empty. Table order must match the period enum
/// and the mission numbering.
/// </summary>
public static class CharlieLeaderboards {
	
	public static string[][] idModoRey = {
		new string[]{
		"CgkI5rjkiOkUEAIQEA",
		"CgkI5rjkiOkUEAIQEQ",
		"CgkI5rjkiOkUEAIQEg",
		"CgkI5rjkiOkUEAIQEw",
		"CgkI5rjkiOkUEAIQFA",
		"CgkI5rjkiOkUEAIQFQ"},
        new string[]{
		"CgkI5rjkiOkUEAIQFg",
		"CgkI5rjkiOkUEAIQFw",
		"CgkI5rjkiOkUEAIQGA",
		"CgkI5rjkiOkUEAIQHw",
		"CgkI5rjkiOkUEAIQIA",
		"CgkI5rjkiOkUEAIQIQ"},
		new string[]{
		"CgkI5rjkiOkUEAIQUA",
		"CgkI5rjkiOkUEAIQUQ",
		"CgkI5rjkiOkUEAIQUg",
		"CgkI5rjkiOkUEAIQUw",
		"CgkI5rjkiOkUEAIQVA",
		"CgkI5rjkiOkUEAIQVQ"},
		new string[]{
		"CgkI5rjkiOkUEAIQbQ",
		"CgkI5rjkiOkUEAIQbg",
		"CgkI5rjkiOkUEAIQbw",
		"CgkI5rjkiOkUEAIQcA",
		"CgkI5rjkiOkUEAIQcQ",
		"CgkI5rjkiOkUEAIQcg"}
	};
	
	public static string[][] idModoEmperador = {
		new string[]{
		"CgkI5rjkiOkUEAIQGQ",
		"CgkI5rjkiOkUEAIQGg",
		"CgkI5rjkiOkUEAIQGw",
		"CgkI5rjkiOkUEAIQHA",
		"CgkI5rjkiOkUEAIQHQ",
		"CgkI5rjkiOkUEAIQHg"},
        new string[]{
		"CgkI5rjkiOkUEAIQIg",
		"CgkI5rjkiOkUEAIQIw",
		"CgkI5rjkiOkUEAIQJA",
		"CgkI5rjkiOkUEAIQJQ",
		"CgkI5rjkiOkUEAIQJg",
		"CgkI5rjkiOkUEAIQJw"},
		new string[]{
		"CgkI5rjkiOkUEAIQVg",
		"CgkI5rjkiOkUEAIQVw",
		"CgkI5rjkiOkUEAIQWA",
		"CgkI5rjkiOkUEAIQWQ",
		"CgkI5rjkiOkUEAIQWw",
		"CgkI5rjkiOkUEAIQXQ"},
		new string[]{
		"CgkI5rjkiOkUEAIQcw",
		"CgkI5rjkiOkUEAIQdA",
		"CgkI5rjkiOkUEAIQdQ",
		"CgkI5rjkiOkUEAIQdg",
		"CgkI5rjkiOkUEAIQdw",
		"CgkI5rjkiOkUEAIQeA"}
	};
	
	public static string Get(EnmDificultad dificultad, Periodo.EnumPeriodId periodo, int numMision) {
		string[][] id;
		if(dificultad == EnmDificultad.Facil) {
			id = idModoRey;
		} else {
			id = idModoEmperador;
		}
		
		int i = (int)periodo;
		
		if(i >= id.Length) {
			return string.Empty;
		}
		
		string[] idPeriodo = id[i];
		
		if(numMision < 0 || idPeriodo.Length <= numMision) {
			return string.Empty;
		}
		
		return idPeriodo[numMision];
	}
}
