/*
 * Wraps the Google Play Games plugin for sign-in, achievements and leaderboards behind one lazily
 * created instance. Authenticate must run first: it activates Play Games as Social.Active, and
 * every other method casts Social.Active to PlayGamesPlatform. Achievement and score calls map an
 * array index to a service ID and pass the service's success flag to an optional callback.
 */
using UnityEngine;

using UnityEngine.SocialPlatforms;

using GooglePlayGames;

//ゲームサービス（GoogleマーケットのゲームやアップルのGameCenter）関連のロジックを担当
public class SocialPlayManager
{
	static SocialPlayManager m_instance;
	bool m_isGPSLogin;	//Google Play Serviceへのログイン判定用フラグ
	bool m_isInit;

	//実績のID
	public string[] ACHIEVEMENT_IDS = new string[]
	{
		string.Empty,
		"YOUR_ACHIEVEMENT_ID_01",
		"YOUR_ACHIEVEMENT_ID_02",
		"YOUR_ACHIEVEMENT_ID_03",
		"YOUR_ACHIEVEMENT_ID_04",
		"YOUR_ACHIEVEMENT_ID_05",
		"YOUR_ACHIEVEMENT_ID_06",
		"YOUR_ACHIEVEMENT_ID_07",
		"YOUR_ACHIEVEMENT_ID_08",
		"YOUR_ACHIEVEMENT_ID_09",
		"YOUR_ACHIEVEMENT_ID_10",
		"YOUR_ACHIEVEMENT_ID_11",
		"YOUR_ACHIEVEMENT_ID_12",
		"YOUR_ACHIEVEMENT_ID_13",
		"YOUR_ACHIEVEMENT_ID_14",
		"YOUR_ACHIEVEMENT_ID_15",
		"YOUR_ACHIEVEMENT_ID_16",
		"YOUR_ACHIEVEMENT_ID_17",
		"YOUR_ACHIEVEMENT_ID_18",
		"YOUR_ACHIEVEMENT_ID_19",
		"YOUR_ACHIEVEMENT_ID_20",
		"YOUR_ACHIEVEMENT_ID_21",
		"YOUR_ACHIEVEMENT_ID_22",
		"YOUR_ACHIEVEMENT_ID_23",
		"YOUR_ACHIEVEMENT_ID_24"
	};
	/// <summary>
	/// Indexes 0 to 2 in ReportScore and ShowLeaderBoardUI pick these entries in order.
	/// </summary>
	public string[] LEADERBOARD_IDS = new string[]
	{
		"YOUR_LEADERBOARD_ID_01",
		"YOUR_LEADERBOARD_ID_02",
		"YOUR_LEADERBOARD_ID_03"
	};
	private SocialPlayManager()
	{
	}
	public static SocialPlayManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new SocialPlayManager();
			}
			return m_instance;
		}
	}

    public delegate void onAuthenticateDone();
	/// <summary>
	/// The callback runs whether sign-in succeeds, fails or activation throws, so callers can
	/// always continue. Only success sets the login flag, while IsInit is set even if everything
	/// fails.
	/// </summary>
	public void Authenticate(onAuthenticateDone callback)
    {
        m_isInit = true;
        try
        {
            PlayGamesPlatform.Instance.GetHashCode();	//仮想マシン上でも使用可能に
            PlayGamesPlatform.Activate();
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    m_isGPSLogin = true;
                    callback();
                }
                else
                {
                    callback();
                }
            });
        }
        catch
        {
            callback();
        }
    }

	//実績達成
    public delegate void onAchievementDone(bool result);
	public void Achievement(int index ,onAchievementDone callback = null)
	{
		// An index outside the array throws before anything is reported.
		string idStr = ACHIEVEMENT_IDS[index];
		((PlayGamesPlatform)Social.Active).ReportProgress(idStr, 100, (bool success) =>	//%100 = 達成
		{
			if (success)
			{
				if (callback != null) callback(true);
			}
			else
			{
				if (callback != null) callback(false);
			}
		});
	}

	/// <summary>
	/// The default of -1, or any negative index, opens the list of all leaderboards instead of one.
	/// </summary>
	public void ShowLeaderBoardUI(int index = -1)
    {
		if (index >= 0){
			string idStr = LEADERBOARD_IDS[index];
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(idStr);
		}else{
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI();
		}
	}

	public void ShowAchievementsUI()
    {
		((PlayGamesPlatform)Social.Active).ShowAchievementsUI();
	}

	//ランキング
    public delegate void onReportScoreDone(bool result);
	public void ReportScore(int index, int score, onReportScoreDone callback)
    {
        // For example, index 2 reports the score to the third leaderboard ID.
        string idStr = LEADERBOARD_IDS[index];
        ((PlayGamesPlatform)Social.Active).ReportScore(score, idStr, (bool success) =>
        {
            if (success)
            {
                if (callback != null) callback(true);
            }
            else
            {
                if (callback != null) callback(false);
            }
        });
	}

    public delegate void onSignOutDone(bool result);
	/// <summary>
	/// IsInit stays true after sign-out, so only IsGPSLogin reflects it.
	/// </summary>
	public void SignOut()
    {
        //今回はログインの状態を見ないのでfalseのみ
        m_isGPSLogin = false;
		((PlayGamesPlatform)Social.Active).SignOut();
	}

    /// <summary>
    /// The setter lets callers override the flag that Authenticate and SignOut maintain.
    /// </summary>
    public bool IsGPSLogin{
        get{ return m_isGPSLogin; }
        set{ m_isGPSLogin = value; }
    }
    public bool IsInit{
        get{ return m_isInit; }
        set{ m_isInit = value; }
    }
}
