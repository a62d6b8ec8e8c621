/*
 * Score provider that loads the stored high score in Awake and keeps it as a running maximum. Each
 * SetScore compares against it, and a strictly higher score is saved to the database at once.
 */
using UnityEngine;
using BrataRen.Framework.Services;

public class ScoreManager : IProvider
{

	private int score= 0;
	private int highscore = 0;
	
	/// <summary>
	/// Database key under which the high score is read and written.
	/// </summary>
	private string HIGHSCORE_KEY = "highscore";

	#region IProvider interface

	public void Awake ()

	{
		this.highscore = GameServices.GetDB().GetInt(
			this.HIGHSCORE_KEY, 0
		);
	}

	public void SetScore(int newScore){
		this.score = newScore;
		ControlHighScore (newScore);
	}

	public int GetHighScore(){
		return this.highscore;
	}

	public void SetHighScore(int newHighScore){
		highscore = newHighScore;
		GameServices.GetDB ().SetInt (this.HIGHSCORE_KEY, newHighScore, true);
	}

	/// <summary>
	/// A tie does not replace the high score; only a strictly greater value does.
	/// </summary>
	public void ControlHighScore(int score){
		if (score > highscore) {
			SetHighScore (score);
		}
	}
	
	public void Destroy ()
	{
		// no-op
	}

	public void Start ()
	{
		// no-op
	}

	#endregion
}
