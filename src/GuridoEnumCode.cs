/// <summary>
/// Enums shared by the game.
/// </summary>
public class GuridoEnumCode
{
	// Themes won by score; each value is the id of its theme in ThemaMasterData.
	public enum WinningSkins { ThousandPoints = 15, TwoThousands = 16, FiveThousands = 17, TenThousands = 18, TwentyThousands = 19, FiftyThousands = 20, HundredThousands = 21 }
}
