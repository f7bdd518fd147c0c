/*
 * Connects the game to the Kongregate web API through calls into the hosting page's JavaScript.
 * Awake keeps the object across scenes and asks the page's support script to load the API. That
 * script answers by calling OnKongregateAPILoaded, which records the user and registers a login
 * listener that sends "id|name|token" back to OnKongregateUserSignedIn. Stats are submitted only
 * while the flag is on and a user with a positive id has signed in.
 */
using System;
using UnityEngine;

public class Kongregate : MonoBehaviour 
{
	/// <summary>
	/// Points at the most recently awoken instance.
	/// </summary>
	public static Kongregate kongregate;
	
	public bool isKongregate = true; // if this is false, game won't communicate with API
	
	private bool isLoaded;
	private bool isSignedIn;
	private int userId;
	private string username = "Guest";
	private string gameAuthToken = String.Empty;
	
	void Awake () 
	{
		// The page's script sends its messages to the object named 'Kongregate', so this
		// GameObject must carry that name to receive the callbacks.
		DontDestroyOnLoad ( this );
		kongregate = this;
		if (isKongregate)
		{
			Application.ExternalEval(
				"if(typeof(kongregateUnitySupport) != 'undefined'){" +
				" kongregateUnitySupport.initAPI('Kongregate', 'OnKongregateAPILoaded');" +
				"};"
			);
		}
	}
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	 
	void OnKongregateAPILoaded(string userInfoString)
	{
		isLoaded = true;
		// The load callback carries the same "id|name|token" string as a later login, so it is
		// parsed the same way. The listener covers users who sign in after the game has loaded.
		OnKongregateUserSignedIn(userInfoString);
		Application.ExternalCall("kongregate.services.connect();");
		Application.ExternalEval(
			"kongregate.services.addEventListener('login', function(){" +
			"   var services = kongregate.services;" +
			"   var params=[services.getUserId(), services.getUsername(), services.getGameAuthToken()].join('|');" +
			"   kongregateUnitySupport.getUnityObject().SendMessage('Kongregate', 'OnKongregateUserSignedIn', params);" +
			"});"
		);
	}

	/// <summary>
	/// Only the glory argument comes from the match; the other three stats are read from
	/// PersistentData.
	/// </summary>
	public void SubmitMatchEndStats ( int glory )
	{
		if ( isKongregate && isSignedIn )
		{
			SubmitCareerGlory();
			SubmitAddTotalGlory ( glory );
			SubmitMaxLevel() ;
			SubmitMaxCareerLength() ;
		}
	}

	private void SubmitCareerGlory()
    {
		if ( isKongregate && isSignedIn)
		{
			Application.ExternalCall("kongregate.stats.submit", "careerMaxGlory 1", PersistentData.playerOneData.glory);
		}
	}

	private void SubmitAddTotalGlory( int addGlory )
    {
		if ( isKongregate && isSignedIn)
		{
			Application.ExternalCall("kongregate.stats.submit", "allTimeGloryTotal 1", addGlory);
		}
	}

	private void SubmitMaxLevel()
    {
		if ( isKongregate && isSignedIn)
		{
			Application.ExternalCall("kongregate.stats.submit", "maxLevel 1", PersistentData.playerOneData.level);
		}
	}

	private void SubmitMaxCareerLength()
    {
		if ( isKongregate && isSignedIn)
		{
			Application.ExternalCall("kongregate.stats.submit", "maxCareerLength 1", PersistentData.matchCount );
		}
	}


	
	public void OnKongregateUserSignedIn(string userInfoString)
	{
		// Splits on '|' into id, name and token. A guest id of 0 leaves isSignedIn false, and
		// nothing here sets it back to false once it is true. A non-numeric id makes int.Parse
		// throw.
		string[] userInfoParams = userInfoString.Split(new char[]{"|"[0]});
		userId = int.Parse(userInfoParams[0]);
		username = userInfoParams[1];
		gameAuthToken = userInfoParams[2];
		if(userId > 0)
		{
			isSignedIn = true;
		}
	}
	

	
	
	public int GetUserId()
	{
		return userId;
	}
	
	public string GetUserName()
	{
		return username;
	}
	
	public bool IsSignedIn()
	{
		return isSignedIn;
	}
	
	public bool IsLoaded()
	{
		return isLoaded;
	}
}
