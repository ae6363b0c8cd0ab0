/*
 * Event payload carrying one Character, which its setter can replace later.
 */
using System;
using ZendaRa.StrategyGameKit;

public  class BossEventArgs : EventArgs
{
	public BossEventArgs(Character character)
	{
		Character = character;
	}
	public virtual Character Character { get; set;}
}
