/*
 * Keeps a serializable snapshot of one game. Init stores the deal and its number, sizes status to
 * the deck and starts an empty history, so it must run before UpdateStatus. UpdateStatus copies
 * score, move count and tick, then walks freecells, foundations and tableaus in turn and records,
 * for every card found, its stack index and its position in that stack.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayInfo
{
	public int[] deck;

	public CardInfo[] status;

	public List<MoveInfo> history;

	public int score;

	public int move;

	public long tick;

	public int number;

	public void Init(int[] deck, int number)
	{
		this.deck = deck;
		this.number = number;
		this.status = new CardInfo[deck.Length];
		this.history = new List<MoveInfo>();
	}

	public void UpdateStatus(Stack[] freecells, Stack[] foundations, Stack[] tableaus, int score, int move, long tick)
	{
		this.score = score;
		this.move = move;
		this.tick = tick;

		foreach (Stack[] stacks in new Stack[][] { freecells, foundations, tableaus })
		{
			foreach (Stack stack in stacks)
			{
				Card[] cards = stack.Cards;

				for (int place = 0; place < cards.Length; ++place)
				{
					// The slot is the card's own Index, so every Index must lie in
					// 0..deck.Length-1. Place 0 is the first card added, at the bottom of the
					// stack. A card found in no stack keeps its earlier entry, or null.
					status[cards[place].Index] = new CardInfo(stack.Index, place, cards[place].Index);
				}
			}
		}
	}
}

[Serializable]
public class CardInfo
{
	public int stack;

	public int place;

	public int index;

	public CardInfo(int stack, int place, int index)
	{
		this.stack = stack;
		this.place = place;
		this.index = index;
	}
}

[Serializable]
public class MoveInfo
{
	public int count;

	public int stack_from;

	public int stack_to;

	public int open;

	public MoveInfo(int count, int stack_from, int stack_to, int open_place)
	{
		this.count = count;
		this.stack_from = stack_from;
		this.stack_to = stack_to;
		this.open = open_place;
	}
}
