/*
 * A MonoBehaviour that holds one pile of cards in order, the last being the top. The sign and size
 * of its index give its type: negative is a free cell, 0 to 3 a foundation, 4 and above a tableau.
 * Add takes a card from its old stack and recomputes Movable, so callers read Movable and Last
 * only after that.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Stack : MonoBehaviour
{
	public enum StackType
	{
		FreeCell,
		Foundation,
		Tableau
	}

	private int _index = 0;

	private List<Card> _cards = new List<Card>();

	public Int32 Index
	{
		get
		{
			return _index;
		}
	}

	public StackType Type
	{
		get
		{
			if (_index < 0) return StackType.FreeCell;
			return _index < 4 ? StackType.Foundation : StackType.Tableau;
		}
	}

	public Card[] Cards
	{
		get
		{
			return _cards.ToArray();
		}
	}

	public Card Last
	{
		get
		{
			return _cards.Count > 0 ? _cards[_cards.Count - 1] : null;
		}
	}

	public Stack Init(Int32 index)
	{
		_index = index;
		return this;
	}

	public void Add(Card card, Boolean sound, Boolean open)
	{
		Stack from = card.Stack;

		if (from != null)
			from._cards.Remove(card);

		_cards.Add(card);
		card.Stack = this;
		UpdateMovable();

		// The source stack's Movable flags are refreshed only when open is true, so a card
		// uncovered by the move stays stale otherwise.
		if (open && from != null && from != this)
			from.UpdateMovable();

		if (sound)
			card.Game().PlaySound(card.Game().stackSound);
	}

	public Card[] StackedCards(Card card)
	{
		int place = _cards.IndexOf(card);

		if (place < 0) return null;

		// Gives the cards above the given one, bottom first. The result is empty for the top card
		// and null for a card that is not in this stack.
		return _cards.GetRange(place + 1, _cards.Count - place - 1).ToArray();
	}

	public void Clear()
	{
		for (int i = 0; i < _cards.Count; ++i)
		{
			Destroy(_cards[i].gameObject);
		}

		_cards.Clear();
	}

	/* the top card is movable; in a column, so is each card under a run down by one rank in alternating colours */
	private void UpdateMovable()
	{
		for (int i = _cards.Count - 1; i >= 0; --i)
		{
			if (i == _cards.Count - 1)
			{
				_cards[i].Movable = true;
				continue;
			}

			Card above = _cards[i + 1];

			// Face % 100 is the rank and Face / 100 % 2 the colour parity. For example, 209 under
			// 108: 8 == 9 - 1 and 1 != 0, so 209 is movable if 108 is. A break anywhere makes
			// every card below it unmovable.
			_cards[i].Movable = Type == StackType.Tableau && above.Movable
				&& above.Face % 100 == _cards[i].Face % 100 - 1
				&& above.Face / 100 % 2 != _cards[i].Face / 100 % 2;
		}
	}
}
