/*
 * Defines a UI playing card for a card game that can be dragged, clicked or animated between
 * stacks, carrying the cards lying on top of it. Init decodes the face code and builds the
 * highlight and front image children, so it must run before the other methods. Drags and clicks
 * ask the Game for legal drop targets, then MoveTo animates the card in Update and hands it to the
 * target stack only on arrival. MoveBack hands the card over at once and only animates it.
 * SimpleMove is a separate timed slide that does not count as Moving.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Card : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler, IPointerClickHandler
{
	private GameObject _front = null;

	private GameObject _highlight = null;
	
	private int _index = 0;

	private int _suit = 0;

	private int _rank = 0;

	private bool _movable = false;
	
	private Game _game = null;
	
	private Stack _stack = null;

	/// <summary>
	/// Cards lying on this one that travel with it, as returned by the current stack's
	/// StackedCards; null when there are none.
	/// </summary>
	private Card[] _stacked = null;

	private List<Vector3> _dropable_position = null;

	private List<Stack> _dropable_stack = null;

	/// <summary>
	/// Callback run once when the Update lerp reaches its target; MoveTo uses it to do the stack
	/// transfer on arrival.
	/// </summary>
	private Action _post_process = null;

	private float _speed = 0.0f;

	private bool _lerp = false;

	private bool _drag = false;

	private bool _back = false;

	private bool _move = false;

	/// <summary>
	/// Resting position used by Shake and by stacked cards.
	/// </summary>
	private Vector3 _position = new Vector3(0, 0, 0);

	private Vector3 _start = new Vector3(0, 0, 0);

	private Vector3 _offset = new Vector3(0, 0, 0);

	private Vector3 _target = new Vector3(0, 0, 0);

	/// <summary>
	/// Stack chosen for the current move; null when a drag is released away from any drop target.
	/// </summary>
	private Stack _target_stack = null;

	public Stack Stack
	{
		get
		{
			return _stack;
		}

		set
		{
			_stack = value;
		}
	}

	public bool Movable
	{
		get
		{
			return _movable;
		}

		set
		{
			_movable = value;
		}
	}

	/// <summary>
	/// Inverse of the decoding in Init, so rank must stay below 100: suit 2, rank 11 gives 211.
	/// </summary>
	public Int32 Face
	{
		get
		{
			return _suit*100 + _rank;
		}
	}

	public Int32 Index
	{
		get
		{
			return _index;
		}
	}

	/// <summary>
	/// SimpleMove animations (_move) are not counted here.
	/// </summary>
	public Boolean Moving()
	{
		return _lerp || _back || _drag;
	}
	
	public Game Game()
	{
		return _game;
	}

	public GameObject Highlight
	{
		get { return _highlight; }
	}

	public int TargetStack
	{
		// Reports -2 when no target stack is set.
		get { return _target_stack == null ? -2 : _target_stack.Index; }
	}
	
	public void Init(Int32 index, Int32 face, Game game, Int32 theme_face)
	{
		_index = index;
		_suit = face / 100;
		_rank = face % 100;
		_game = game;
		_dropable_position = new List<Vector3>();
		_position = this.transform.localPosition;

		_highlight = new GameObject("Highlight");
		_highlight.transform.SetParent(this.transform);
		_highlight.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/highlight_2");
		_highlight.GetComponent<Image>().type = Image.Type.Sliced;
		// These offsets give the highlight a 106 by 154 frame, centred on the card.
		_highlight.GetComponent<RectTransform>().offsetMax = new Vector2(53.0f, 77.0f);
		_highlight.GetComponent<RectTransform>().offsetMin = new Vector2(-53.0f, -77.0f);
		_highlight.GetComponent<Image>().color = new Color(1.0f, 1.0f, 0.5f);
		_highlight.GetComponent<Image>().enabled = false;

		_front = new GameObject("Front");
		_front.transform.SetParent(this.transform);
		// Sprite path is theme, rank, suit; theme 1, rank 12, suit 3 loads "Images/Cards/1/12_3".
		_front.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/Cards/" + theme_face + "/" + _rank + "_" + _suit);
		_front.GetComponent<Image>().SetNativeSize();
	}

	public void ChangeTheme(int theme_face)
	{
		_front.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Cards/" + theme_face + "/" + _rank + "_" + _suit);
	}

	public void SetPosition(Vector3 position)
	{
		_position = position;
	}

	public Vector3 GetPosition()
	{
		return _position;
	}
	
	/// <summary>
	/// Unlike MoveTo, adds the card and its stacked cards to the target stack immediately, without
	/// sound or an OnCardMoved event, and clears any pending post-process.
	/// </summary>
	public void MoveBack(Stack stack, Int32 open_place, Boolean open)
	{
		if (stack.Index == _stack.Index) return;

		// Taken before the add so the card lands below the last existing card: with 3 cards on a
		// tableau the target is 3 * OFFSET_OPEN down.
		Int32 count = stack.Cards.Length;

		_stacked = _stack.StackedCards(this);
		_target_stack = stack;
		_post_process = null;

		if (_target_stack != null)
		{
			if (_stack != _target_stack)
			{
				_target_stack.Add(this, sound: false, open: open);
			}

			this.transform.SetParent(_target_stack.transform, true);

			if (_stacked != null)
			{
				for (int i = 0; i < _stacked.Length; ++i)
				{
					_target_stack.Add(_stacked[i], sound: false, open: open);
					_stacked[i].transform.SetParent(_target_stack.transform, true);
				}
			}
		}
		
		_target = Vector3.zero;
		if (stack.Type == Stack.StackType.Tableau)
			_target = Vector3.down * count * _game.OFFSET_OPEN;
		this.transform.parent.SetAsLastSibling();
		this._lerp = true;
		this._drag = false;
		this._move = false;
		this._speed = 3333.3333f;
	}

	public void MoveTo(Stack stack, Vector3 target)
	{
		this.transform.parent.SetAsLastSibling();

		_stacked = _stack.StackedCards(this);
		_target_stack = stack;
		// Runs when the lerp arrives. from is read then, before Add reassigns the stack. The event
		// reports the stacked cards plus this one.
		_post_process = () => 
		{
			if (_target_stack != null)
			{
				var from = _stack;

				if (from != _target_stack)
				{
					_game.PlaySound(_game.cardSound, 1.0f, 0.0f);
					_target_stack.Add(this, sound: true, open: true);
				}

				this.transform.SetParent(_target_stack.transform, true);

				if (_stacked != null)
				{
					for (int i = 0; i < _stacked.Length; ++i)
					{
						_target_stack.Add(_stacked[i], sound: true, open: true);
						_stacked[i].transform.SetParent(_target_stack.transform, true);
					}
				}

				/* show a particle */
				if (_target_stack.Type == Stack.StackType.Foundation)
				{
					_game.PlayParticle(_target_stack.transform.localPosition);
				}
				
				/* Send event */
				_game.OnCardMoved((_stacked == null ? 0 : _stacked.Length) + 1, from.Index, _target_stack.Index, _target_stack.Index);
			}
		};

		// Converts the target into the current parent's local space, because the card is
		// reparented only on arrival.
		_target = target - this.transform.parent.localPosition;
		
		this._drag = false;
		this._lerp = true;
		this._move = false;
		this._speed = 2500.0f;
	}

	public void SimpleMove(float duration, Vector3 position, Boolean reference_position)
	{
		if (reference_position)
			this._position = position;

		_target = position;
		// Speed comes from distance and duration, so 200 units over 0.5 s moves at 400 units per
		// second.
		_speed = Vector3.Distance(gameObject.transform.localPosition, this._target) / duration;

		_move = true;
		_drag = false;
		_lerp = false;
		_back = false;
	}
	
	void Update()
	{
		if (this._lerp)
		{
			// Stacked cards follow beneath this one, one OFFSET_OPEN step each on a tableau and
			// overlapping elsewhere.
			this.transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, this._target, Time.deltaTime * _speed);

			if (_stacked != null)
			{
				for (int i = 0; i < _stacked.Length; ++i)
				{
					_stacked[i].transform.localPosition = this.transform.localPosition + Vector3.down 
						* (_stack.Type == Stack.StackType.Tableau ? _game.OFFSET_OPEN : 0.0f) 
						* (i+1);
				}
			}

			// Within 1 unit the card snaps to the target so the animation always ends exactly
			// there.
			if (Vector3.Distance(this.transform.localPosition, this._target) < 1f)
			{
				this.transform.localPosition = this._target;
				
				// The post-process runs before _position is recorded, and it may change _stack, so
				// the stacked offsets below use the new stack's type.
				if (_post_process != null)
					_post_process();
				
				_position = this.transform.localPosition;

				if (_stacked != null)
				{
					for (int i = 0; i < _stacked.Length; ++i)
					{
						_stacked[i].SetPosition(_position + Vector3.down 
							* (_stack.Type == Stack.StackType.Tableau ? _game.OFFSET_OPEN : 0.0f) 
							* (i+1));
					}
				}

				_lerp = false;
			}
		}

		if (this._move)
		{
			this.transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, this._target, _speed * Time.deltaTime);

			if (Vector3.Distance(this.transform.localPosition, this._target) < 1f)
			{
				this.transform.localPosition = this._target;

				_move = false;
			}
		}
	}
	
    public void OnBeginDrag(PointerEventData eventData)
	{
		if (_lerp || _back) return;

		// No drag starts while the card or the game is animating, or if the card is not movable.
		if (_game.Moving) return;

		if (!_movable) return;
		
		Debug.Log("OnBeginDrag");

		if (this.GetComponent<Animating>() != null)
		{
			this.GetComponent<Animating>().Stop();
		}
		
		_game.HideHint();
		
		/* Get available dropable positions */
		_stacked = _stack.StackedCards(this);
		// data[0] holds drop positions and data[1] the matching stacks, as parallel lists.
		var data = _game.GetDropablePosition(_stack, _suit, _rank, _stacked == null ? 0 : _stacked.Length);
		_dropable_position = (List<Vector3>)data[0];
		_dropable_stack = (List<Stack>)data[1];
		
		_lerp = false;
		_drag = true;
		_start = transform.localPosition;
		// Keeps the grab point so the card does not jump to the pointer.
		_offset = _start - Camera.main.ScreenToWorldPoint(eventData.position);

		if (_stacked != null && _stacked.Length > 0)
		{
			Debug.Log((_stacked[_stacked.Length-1].transform.localPosition - transform.localPosition).y);
			// The highlight grows by half the stack height at each end and shifts down by the same
			// amount. With 2 stacked cards and OFFSET_OPEN 30 it spans from 77 down to -137,
			// reaching the last card's lower edge.
			_highlight.GetComponent<RectTransform>().offsetMax = new Vector2(53.0f, 77.0f + _stacked.Length*_game.OFFSET_OPEN/2);
			_highlight.GetComponent<RectTransform>().offsetMin = new Vector2(-53.0f, -77.0f - _stacked.Length*_game.OFFSET_OPEN/2);
			_highlight.transform.localPosition = new Vector2(0, -_stacked.Length*_game.OFFSET_OPEN/2);
		}
		else
		{
			_highlight.GetComponent<RectTransform>().offsetMax = new Vector2(53.0f, 77.0f);
			_highlight.GetComponent<RectTransform>().offsetMin = new Vector2(-53.0f, -77.0f);
			_highlight.transform.localPosition = new Vector2(0, 0);
		}
		_highlight.GetComponent<Image>().enabled = true;
		transform.parent.SetAsLastSibling();
		_game.Paused = false;
	}
	
	public void OnEndDrag(PointerEventData eventData)
	{
		if (!_drag)
			return;

		Debug.Log("OnEndDrag");
		
		_drag = false;
		_highlight.GetComponent<Image>().enabled = false;

		// A drag shorter than 5 units is treated as a click.
		if (Vector3.Distance(transform.localPosition, _start) < 5.0f)
		{
			AutoMove();
			return;
		}

		// Default is the start position in the same space as the drop positions. If no target is
		// within 100 units, MoveTo animates the card back and its post-process does nothing, since
		// the stack stays null.
		_target = _start + this.transform.parent.localPosition;
		_target_stack = null;
		
		float nearest = 100.0f;
		for (int i = 0; i < _dropable_position.Count; ++i)
		{
			float distance = Vector3.Distance(transform.localPosition + this.transform.parent.localPosition, _dropable_position[i]);
			if (distance < nearest)
			{
				nearest = distance;
				_target = _dropable_position[i];
				_target_stack = _dropable_stack[i];
			}
		}
		
		this.MoveTo(_target_stack, _target);
	}
	
	public void OnDrag(PointerEventData eventData)
	{
		if (!_drag)
			return;
		
		_lerp = false;
		transform.localPosition = Camera.main.ScreenToWorldPoint(eventData.position) + _offset;

		if (_stacked != null)
		{
			for (int i = 0; i < _stacked.Length; ++i)
			{
				// While dragging, stacked cards always fan by OFFSET_OPEN, whatever the stack
				// type.
				_stacked[i].transform.localPosition = this.transform.localPosition + Vector3.down * _game.OFFSET_OPEN * (i+1);
			}
		}
	}

	public void OnPointerClick(PointerEventData data)
	{
		if (_drag || _lerp || _back) return;
		
		if (_game.Moving) return;

		if (!_movable) return;

		Debug.Log("OnPointerClick");

		_game.HideHint();
		AutoMove();
	}

	/// <summary>
	/// Takes the first legal drop target. If there is none on a tableau, it shakes the card in
	/// place instead.
	/// </summary>
	private void AutoMove()
	{
		if (!_movable) return;

		Card[] stacked = _stack.StackedCards(this);
		var data = _game.GetDropablePosition(_stack, _suit, _rank, stacked == null ? 0 : stacked.Length);

		if (data.Count > 0 && ((List<Vector3>)data[0]).Count > 0)
		{
			Stack stack = ((List<Stack>)data[1])[0];
			Vector3 target = ((List<Vector3>)data[0])[0];

			this.MoveTo(stack, target);
		}
		else if (_stack.Type == Stack.StackType.Tableau)
		{
			StartCoroutine(Shake(_position, 0.2f, stacked));
		}

		_game.Paused = false;
	}

	/// <summary>
	/// Two full sine cycles of up to 10 units over the duration. At a quarter of the first cycle
	/// (percent 0.125) the card sits 10 units left. Afterwards every card is restored to its stored
	/// position.
	/// </summary>
	private IEnumerator Shake(Vector3 origin, float duration, Card[] cards)
	{
		float journey = 0f;

		var origins = new Vector3[cards == null ? 0 : cards.Length];

		if (cards != null && cards.Length > 0)
		{
			origins = new Vector3[cards.Length];

			for (int i = 0; i < cards.Length; ++i)
			{
				origins[i] = cards[i].GetPosition();
			}
		}

		while (journey <= duration)
		{
			journey += Time.deltaTime;
			float percent = Mathf.Clamp01(journey / duration);
			float shake = Mathf.Sin(percent * 4 * Mathf.PI) * 10;
			this.transform.localPosition = origin + Vector3.left * shake;

			if (cards != null)
			{
				for (int i = 0; i < cards.Length; ++i)
				{
					cards[i].transform.localPosition = origins[i] + Vector3.left * shake;
				}
			}
			
			yield return null;
		}
		
		this.transform.localPosition = origin;

		if (cards != null)
		{
			for (int i = 0; i < cards.Length; ++i)
			{
				cards[i].transform.localPosition = origins[i];
			}
		}
	}
}
