/*
 * Declares two enums: the game's screens and phases, and the stages of an opponent lookup.
 */
using UnityEngine;
using SimpleJSON;

public enum GameState {login, createAccount, characterCreation, characterView, levelup, selectOpponent, dead, help, 
	credits, fadeOutOfMenu, leaderboard, intro, playing, outro
};
/// <summary>
/// Declared in order from uninitialized through to fetched.
/// </summary>
public enum OpponentFetchState {uninitialized, searching, notFound, ready, fetched};
