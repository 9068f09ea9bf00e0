/*
 * Covers the shop, the rate, share and leaderboard buttons, and the JSON helper. Purchases go
 * through Billing.Store, which the GameTest constructor sets to answer unpaid and a test can
 * switch to paid. Sign-in comes from the Social stub, whose ReportScore records a score only for a
 * signed-in user. Logged collects what Debug.Log writes to the console, because the OpenURL and
 * leaderboard stubs only log.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ShopSocialJsonTests : GameTest
{
	/// <summary>
	/// Redirects the console while run executes and returns its screen followed by the log. run()
	/// is evaluated before the log is read, so all it logged is included, and the finally restores
	/// the console even if run throws.
	/// </summary>
	static string Logged(Func<string> run)
	{
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { return run() + log; }
		finally { Console.SetOut(console); }
	}

	[Fact]
	public void UnpaidShopSaysSoAndGrantsNothing()
	{
		Host.Run("click Info");
		Assert.Contains("txtTitle: Shop", Host.Run("click btnBuyShop"));

		// With the store answering unpaid, buying and restoring both report failure and grant
		// neither keys nor the golden key.
		Assert.Contains("The purchase did not go through", Host.Run("click btnBuy3"));
		Host.Run("click btnOk");
		Host.Run("click btnBuyShop");
		Host.Run("click btnRestore");
		Assert.Contains("No purchase to restore.", Host.Run("click btnRestoreYes"));

		Assert.Equal(0, InfoPlayer.Instance.GetNumberKeys());
		Assert.False(InfoPlayer.Instance.GetGoldenKey());
	}

	[Fact]
	public void PaidKeyPackAddsKeysAndRefreshesThemeScreen()
	{
		Host.Run("click Theme");
		Host.Run("click BtnBuyKey");
		Billing.Store.SetAnswerPaidForTests(true);

		// The first key pack adds 5 keys to the fresh save's zero, and btnOk then returns to a
		// theme screen redrawn with the new count.
		Assert.Contains("5 keys added", Host.Run("click btnBuy1"));
		string screen = Host.Run("click btnOk");

		Assert.Equal(5, InfoPlayer.Instance.GetNumberKeys());
		Assert.Contains("keyInformation: You have<color=#008000ff> 5 keys</color>", screen);
	}

	[Fact]
	public void PaidGoldenKeyIsGrantedAndRestored()
	{
		Host.Run("click Info");
		Host.Run("click btnBuyShop");
		Billing.Store.SetAnswerPaidForTests(true);

		Host.Run("click btnBuy3");
		Assert.Contains("goldenKeyComment", Host.Run("click btnOk"));
		// Clearing the flag and restarting leaves a save without the golden key, so only the
		// restore, with the store still answering paid, can bring it back.
		InfoPlayer.Instance.SetGoldenKey(false);
		Host.Start();
		Host.Run("click Info");
		Host.Run("click btnBuyShop");
		Host.Run("click btnRestore");

		Assert.Contains("Your golden key is restored.", Host.Run("click btnRestoreYes"));
		Assert.True(InfoPlayer.Instance.GetGoldenKey());
		// Neither the purchase nor the restore adds keys.
		Assert.Equal(0, InfoPlayer.Instance.GetNumberKeys());
	}

	[Fact]
	public void RateAndShareOpenAddressesAndLeaderboardHidesRankWhenSignedOut()
	{
		InfoPlayer.Instance.SetBestScore(1234);
		Host.Run("click Info");

		// The OpenURL stub only logs the address, so the check reads the captured log.
		Assert.Contains("OpenURL market://details?id=", Logged(() => Host.Run("click btnRate")));
		// The share text includes the best score, with its spaces encoded as %20.
		Assert.Contains("best%20score%20is%201234", Logged(() => Host.Run("click btnShare")));
		// The constructor left the player signed out, so the rank click removes the rank button.
		Assert.DoesNotContain("btnRank", Host.Run("click btnRank"));
	}

	[Fact]
	public void SignedInLeaderboardGetsBestScore()
	{
		Social.SetSignInAnswerForTests(true);
		InfoPlayer.Instance.SetBestScore(1234);
		Host.Run("click Info");

		string screen = Logged(() => Host.Run("click btnRank"));

		// Once signed in, the best score is reported to board guridoScore, which the stub records
		// and ShowLeaderboardUI logs.
		Assert.Contains(("guridoScore", 1234L), Social.reported);
		Assert.Contains("Leaderboard guridoScore 1234", screen);
		Assert.Contains("[btnRank]", screen);
	}

	[Fact]
	public void JsonHelperReadsLogsSavesAndReadsBack()
	{
		var json = new JsonReaderWriter();
		// There are eight theme entries, and the second is named Ocean.
		Assert.Equal(8, json.GetJsonFromFileToList<ThemaMasterData>("JSON/Thema/ThemaMasterData").Length);
		Assert.Equal("Ocean", json.GetJsonFromFile<ThemaMasterData[]>("JSON/Thema/ThemaMasterData")[1].name);
		Assert.Equal(7, json.GetJsonFromTextToList<ThemaMasterData>("[{\"id\": 7, \"cellsColor\": [\"#FFFFFF\"]}]")[0].id);
		// Parsing the text a, newline, b logs a line containing -->b, and only that part of the
		// log is checked.
		Assert.Contains("-->b", Logged(() => { json.GetJsonFromText(new TextAsset { text = "a\nb" }); return ""; }));

		string directory = Environment.CurrentDirectory;
		// SaveJsonToFile writes under a relative Assets/Resources/JSON path, and the current
		// directory is process-wide, so it is moved into this test's own folder and restored in
		// finally.
		Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "work")).FullName;
		try
		{
			json.SaveJsonToFile("Saved", "{\"id\": 3}");
			Assert.Equal("{\"id\": 3}", File.ReadAllText("Assets/Resources/JSON/Saved.txt"));
			json.SaveContents("hello");
			// SaveContents and ReadContents round-trip the same text.
			Assert.Equal("hello", json.ReadContents());
		}
		finally
		{
			Environment.CurrentDirectory = directory;
		}
	}
}
