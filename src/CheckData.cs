/*
 * Holds multiplayer achievement flags and a rolling history of the last ten race results, with the
 * newest at index 0.
 */
using UnityEngine;

public class CheckData {
	public bool	PerfectRaceInMulti;
	public bool	AllRetireWinInMulti;
	public bool	DiffTimeWinInMulti;

	public bool	OneFriendPlayInMulti;
	public bool	ThreeFriendPlayWinInMulti;

	public bool	FirstCompleteRaceInMulti;
	public bool	FirstRaceWinInMulti;

	private bool[] WinFlagInMulti = new bool[10];
	
	public CheckData()
	{
		for(int i = 0; i < WinFlagInMulti.Length; ++i)
		{
			WinFlagInMulti[i] = false;
		}
	}

	/// <summary>
	/// Shifts every result one slot older and drops the oldest. Only rank 0 counts as a win, so a
	/// win, a win, then rank 2 leave the history starting false, true, true.
	/// </summary>
	public void			AddRank( int Rank )
	{
		for(int i = WinFlagInMulti.Length - 1; i >= 1; --i)
		{
			WinFlagInMulti[i] = WinFlagInMulti[i-1];
		}

		WinFlagInMulti[0] = ( Rank == 0 ) ? true : false;
	}

	public bool			IsThreeContinusWin()
	{
		for(int i = 0; i < 3; ++i)
		{
			if( WinFlagInMulti[i] == false )
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Entries not yet filled count as losses, so this needs ten recorded wins in a row.
	/// </summary>
	public bool			IsTenContinusWin()
	{
		for(int i = 0; i < WinFlagInMulti.Length; ++i)
		{
			if( WinFlagInMulti[i] == false )
			{
				return false;
			}
		}
		
		return true;
	}
}
