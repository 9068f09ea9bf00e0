/// <summary>
/// Tells whether the best score has reached the milestone that unlocks a theme.
/// </summary>
public class ThemaUnlockPanel : Singleton<ThemaUnlockPanel>
{
	public bool ConditionIsAvailable(GuridoEnumCode.WinningSkins wSkin)
	{
		return Singleton<InfoPlayer>.Instance.GetBestScore() >= ScoreToReach(wSkin);
	}

	int ScoreToReach(GuridoEnumCode.WinningSkins wSkin)
	{
		switch (wSkin)
		{
			case GuridoEnumCode.WinningSkins.ThousandPoints: return 1000;
			case GuridoEnumCode.WinningSkins.TwoThousands: return 2000;
			case GuridoEnumCode.WinningSkins.FiveThousands: return 5000;
			case GuridoEnumCode.WinningSkins.TenThousands: return 10000;
			case GuridoEnumCode.WinningSkins.TwentyThousands: return 20000;
			case GuridoEnumCode.WinningSkins.FiftyThousands: return 50000;
			default: return 100000;
		}
	}
}
