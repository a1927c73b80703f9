/*
 * A persistent singleton that counts played games in PlayerPrefs and shows the rate-app and
 * Facebook login prompts. Every write to gameCounts saves the count. When rating is not declined,
 * the write also checks the rating prompt; it checks the Facebook prompt in every case. Start
 * loads the flags and the count, and "NewVersion" resets the rating state.
 */
using UnityEngine;

public class rateManager : MonoBehaviour {

    const int GAME_PLAYED =30;
    const int GAME_PLAYED_FACEBOOK= 5;

    public bool dontAskMeAgain;
    public bool dontAskMeAgainFacebook;
	public static rateManager use;
	/// <summary>
	/// -1 marks that no games are being counted.
	/// </summary>
	private int _gameCounts = -1;
	
	public int gameCounts
	{
		get{return _gameCounts;}
		// When rating is declined, the count is forced to -1. With a count of 7, the rating check
		// does nothing (7 < 30), but the Facebook check shows its prompt (7 >= 5) unless that
		// prompt is declined. It shows on every such write while the count stays between 5 and 29.
		set{
            if (dontAskMeAgain)
            {
                _gameCounts = -1;
            }
            else
            {
                _gameCounts = value;
                checkRateHandler();
            }

            checkFacebookHandler();

			PlayerPrefs.SetInt("gameCounts", _gameCounts);
	    }           
    }

    void Awake()
    {
        name = GetType().ToString();
        DontDestroyOnLoad(this);
        use = this;
		Messenger.AddListener("NewVersion",NewVersion);
    }
    void Start()
    {
        GetData();
    }
    void checkFacebookHandler()
    {
        // Returns without showing anything when the connection check fails.
        if (!gameState.Instance.checkInternetConnectionForIOS()) 
        {
            return;
        }
        if (gameCounts < GAME_PLAYED_FACEBOOK)
        {

            return;
        }
        if (dontAskMeAgainFacebook)
        {

            return;
        }

        Instantiate(res.menus["notify_loginFacebook"], new Vector3(320, 480, 0), Quaternion.identity);
    
    }

    void checkRateHandler() 
    {
      

        if (!gameState.Instance.checkInternetConnectionForIOS()) {
            return;
        }
        if (dontAskMeAgain)
        {
         
            return;
        }
        if (gameCounts < GAME_PLAYED)
        {
  
            return;
        }

        // Writing through the property resets and saves the count before the rating prompt
        // appears. The nested set sees -1, so neither prompt fires from inside it.
        gameCounts = -1;
        Instantiate(res.menus["notify_rate_app"], new Vector3(320, 480, 0), Quaternion.identity);
    
    }
	
	/// <summary>
	/// Clears the declined rating flag and the count in memory and in PlayerPrefs, so asking for a
	/// rating starts over.
	/// </summary>
	public void NewVersion()
	{
		gameCounts = -1;
		dontAskMeAgain = false;
		PlayerPrefs.SetInt("dontAskRate", 0);
		PlayerPrefs.SetInt("gameCounts", -1);
	}
	
    private void GetData()
    {
        // The two flags are read before gameCounts because the setter checks them. Assigning the
        // stored count can show a prompt at startup.
        dontAskMeAgainFacebook = System.Convert.ToBoolean(PlayerPrefs.GetInt("dontAskMeAgainFacebook", 0));
        dontAskMeAgain = System.Convert.ToBoolean(PlayerPrefs.GetInt("dontAskRate", 0));
		gameCounts = PlayerPrefs.GetInt("gameCounts",-1);
    }
}
