/// <summary>
/// Maps each CharlieAchievement value to a platform achievement ID string and back, using the
/// enum's integer value as the position in one private table, so the table order must match the
/// enum order. Get(CharlieAchievement) indexes the table directly and returns string.Empty for a
/// value at or past the end of the table. Get(string) scans from the start and returns the enum
/// value of the first equal entry, or null when nothing matches, which includes a null argument. A
/// new achievement's ID goes at the position equal to its enum value.
/// </summary>
public static class AchievementId {
	private static string[] id = {
	"CgkI5rjkiOkUEAIQAQ",
	"CgkI5rjkiOkUEAIQAg",
	"CgkI5rjkiOkUEAIQAw",
	"CgkI5rjkiOkUEAIQBA",
	"CgkI5rjkiOkUEAIQBQ",
	"CgkI5rjkiOkUEAIQBg",
	"CgkI5rjkiOkUEAIQBw",
	"CgkI5rjkiOkUEAIQCA",
	"CgkI5rjkiOkUEAIQCQ",
	"CgkI5rjkiOkUEAIQCg",
	"CgkI5rjkiOkUEAIQCw",
	"CgkI5rjkiOkUEAIQDA",
	"CgkI5rjkiOkUEAIQDQ",
	"CgkI5rjkiOkUEAIQDg",
	"CgkI5rjkiOkUEAIQDw",
	"CgkI5rjkiOkUEAIQKA",
	"CgkI5rjkiOkUEAIQKQ",
	"CgkI5rjkiOkUEAIQKg",
	"CgkI5rjkiOkUEAIQKw",
	"CgkI5rjkiOkUEAIQLA",
	"CgkI5rjkiOkUEAIQLQ",
	"CgkI5rjkiOkUEAIQLg",
	"CgkI5rjkiOkUEAIQLw",
	"CgkI5rjkiOkUEAIQMA",
	"CgkI5rjkiOkUEAIQMQ",
	"CgkI5rjkiOkUEAIQMg",
	"CgkI5rjkiOkUEAIQMw",
	"CgkI5rjkiOkUEAIQNA",
	"CgkI5rjkiOkUEAIQNQ",
	"CgkI5rjkiOkUEAIQNg",
	"CgkI5rjkiOkUEAIQNw",
	"CgkI5rjkiOkUEAIQOA",
	"CgkI5rjkiOkUEAIQOQ",
	"CgkI5rjkiOkUEAIQOg",
	"CgkI5rjkiOkUEAIQPA",
	"CgkI5rjkiOkUEAIQPQ",
	"CgkI5rjkiOkUEAIQPg",
	"CgkI5rjkiOkUEAIQPw",
	"CgkI5rjkiOkUEAIQQA",
	"CgkI5rjkiOkUEAIQQQ",
	"CgkI5rjkiOkUEAIQQg",
	"CgkI5rjkiOkUEAIQQw",
	"CgkI5rjkiOkUEAIQRA",
	"CgkI5rjkiOkUEAIQRQ",
	"CgkI5rjkiOkUEAIQRg",
	"CgkI5rjkiOkUEAIQRw",
	"CgkI5rjkiOkUEAIQSA",
	"CgkI5rjkiOkUEAIQSQ",
	"CgkI5rjkiOkUEAIQSg",
	"CgkI5rjkiOkUEAIQSw",
	"CgkI5rjkiOkUEAIQTA",
	"CgkI5rjkiOkUEAIQTQ",
	"CgkI5rjkiOkUEAIQTg",
	"CgkI5rjkiOkUEAIQTw",
	"CgkI5rjkiOkUEAIQXg",
	"CgkI5rjkiOkUEAIQXw",
	"CgkI5rjkiOkUEAIQYA",
	"CgkI5rjkiOkUEAIQYQ",
	"CgkI5rjkiOkUEAIQYg",
	"CgkI5rjkiOkUEAIQYw",
	"CgkI5rjkiOkUEAIQZA",
	"CgkI5rjkiOkUEAIQZQ",
	"CgkI5rjkiOkUEAIQZg",
	"CgkI5rjkiOkUEAIQZw",
	"CgkI5rjkiOkUEAIQaA",
	"CgkI5rjkiOkUEAIQaQ",
	"CgkI5rjkiOkUEAIQag",
	"CgkI5rjkiOkUEAIQaw",
	"CgkI5rjkiOkUEAIQbA"
	};
	
	public static string Get(CharlieAchievement achievement) {
		int i = (int)achievement;
		
		if(i >= id.Length) {
			return string.Empty;
		}
		
		return id[(int)achievement];
	}
	
	public static CharlieAchievement? Get(string achievement) {
		for(int i = 0; i < id.Length; i++) {
			if(achievement == id[i])
				return (CharlieAchievement)i;
		}
		
		return null;
	}
}
