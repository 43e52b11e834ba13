/*
 * Animates the GameObject it is attached to: scale pops and pulses, a z-axis shake, colour tint
 * loops, moves, scale changes, fades, image fills and z rotations. Each public method stores
 * speeds and targets in shared fields, then starts the effect by setting its state integer right
 * away, by arming a delay timer that Update counts down, or through the Wait coroutine. Update
 * advances every active state by Time.deltaTime, stepping through negative states for return
 * phases before going back to 0. Pop and shake loops are restarted every period by a self-chaining
 * WaitNext coroutine. Every public method returns this, so calls can be chained, but related
 * effects share fields such as maxSpeed, fadeSpeed, image and text, so a later call overwrites an
 * earlier one's settings.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class Animating : MonoBehaviour
{
	/// <summary>
	/// These defaults are overwritten by the public methods before use; maxSpeed, maxScale and
	/// baseScale are shared by Popup and PopLoop.
	/// </summary>
	private float maxSpeed = 5.0f, //팝업효과 속도
	maxScale = 1.2f, //팝업효과 최대 크기
	minScale = 0.9f, //팝업효과 최소 크기
	baseScale = 1.0f, //팝업효과 원래 크기

	baseAngle = 0.0f, //ShakeEffect 원래 각도
	rightAngle = 30.0f, //ShakeEffect 우측 각도
	leftAngle = -30.0f, //ShakeEffect 좌측 각도

	moveSpeed = 100.0f, //이동효과 속도

	scaleSpeed = 1.0f, //크기변경효과 속도
	scaleTarget = 0.0f, //크기변경효과 목표 크기

	fadeSpeed = 1.0f, //투명효과 속도
	fadeTarget = 0.0f, //투명효과 목표 투명도

	fillSpeed = 1.0f, //이미지 채우기 속도
	fillTarget = 0.0f, //이미지 채우기 목표 양

	rotateDuration = 1.0f, //회전 시간
	baseDegree = 0.0f, //원래 각도
	targetDegree = 360.0f; //목표 각도

	private Vector3 moveTarget = Vector3.zero; //이동효과 목표 위치

	private Color aColor, bColor; //투명화 효과 a색, b색
	/// <summary>
	/// 0 means idle, positive values run the forward phase and negative values run return phases;
	/// fade states use 1 for Image and 2 for Text.
	/// </summary>
	private int state_popup = 0, //팝업효과 상태
	state_poploop = 0, //팝업효과 루프 상태
	state_shakeloop = 0, //흔들림 루프 상태
	state_move = 0, //이동효과 상태
	state_scaleto = 0, //크기변경효과 상태
	state_fadeout = 0, //투명화 효과 상태
	state_fadeto = 0, //속도 조절형 투명화 효과 상태
	state_fillto = 0, //이미지 채우기 효과 상태
	state_rotateby = 0; //회전효과 상태

	/// <summary>
	/// Tint uses 1 and -1 for an Image and 2 and -2 for a Text; setting it to 0 leaves the colour
	/// where it is.
	/// </summary>
	public int state_tintloop = 0; //색변화 루프 상태

	private float period_poploop = 0.0f, //팝업루프효과 주기
	period_shakeloop = 0.0f, //ShakeEffect 주기
	period_tintloop = 0.0f, //색변화 주기
	angle_timer = 0.0f, //각도변경 타이머
	rotate_timer = 0.0f; //회전 타이머

	/// <summary>
	/// Holds the newest link of each WaitNext chain so a new PopLoop or ShakeLoop call can stop the
	/// previous chain.
	/// </summary>
	Coroutine poploop_routine, shakeloop_routine; //루프 코루틴

	Image image; //Image 컴포넌트
	Text text; //Text 컴포넌트

	/// <summary>
	/// A timer above zero is counting down in Update; when it reaches zero, Update clamps it and
	/// turns on the matching state.
	/// </summary>
	float //Delay 타이머들
	timer_popup_delay, //팝업효과 딜레이
	timer_scaleto_delay, //크기변경효과 딜레이
	timer_fillto_delay, //이미지 채우기 효과 딜레이
	timer_fadeout_image_delay, //Image 투명화 효과 딜레이
	timer_fadeout_text_delay, //Text 투명화 효과 딜레이
	timer_fadeto_image_delay, //Image 속도 조절형 투명화 효과 딜레이
	timer_fadeto_text_delay; //Text 속도 조절형 투명화 효과 딜레이

	void Start()
	{
	}

	//Destroy all effects
	public void DestroyAfter(float delay)
	{
		// Removes only this component after the delay, not the GameObject, leaving scale, colour
		// and position wherever they were at that moment.
		Destroy(this, delay);
	}

	//Stop all effects
	public Animating Stop()
	{
		// Scale, position, rotation and colours are left at their current values; only the states
		// and delay timers are cleared.
		state_poploop = 0;
		state_popup = 0;
		state_scaleto = 0;
		state_move = 0;
		state_fadeout = 0;
		state_fadeto = 0;
		state_fillto = 0;
		state_shakeloop = 0;
		state_tintloop = 0;
		state_rotateby = 0;
		timer_popup_delay = timer_scaleto_delay = timer_fillto_delay = 0.0f;
		timer_fadeout_image_delay = timer_fadeout_text_delay = timer_fadeto_image_delay = timer_fadeto_text_delay = 0.0f;
		// Ends pending Wait calls and both WaitNext chains, so loops do not restart later.
		StopAllCoroutines();

		return this;
	}


	//Play Popup effect
	public Animating Popup(float delay = 0.0f, float bScale = 1.0f, float mScale = 1.2f)
	{
		baseScale = bScale;
		maxScale = Mathf.Max (mScale, bScale);
		// Example: bScale 1 and mScale 1.2 give (1.2 + 1.2 - 1) / 0.35 = 4 scale units per second,
		// so 1 to 1.2 and back covers 0.4 units in about 0.1 s. An mScale below bScale is raised
		// to bScale by the line above.
		maxSpeed = ((maxScale + maxScale - baseScale) / 0.35f);
		// A zero or negative delay starts the pop on the next Update; otherwise Update's countdown
		// starts it.
		if(delay <= 0.0f)
		{
			timer_popup_delay = 0.0f;
			state_popup = 1;
		}
		else
			timer_popup_delay = delay;


		return this;
	}

	//Play Popup loop effect
	public Animating PopLoop(float period, float bScale = 1.0f, float mScale = 1.2f, float nScale = 0.9f, float delay = 0.0f)
	{
		period_poploop = period;
		baseScale = bScale;
		maxScale = Mathf.Max (mScale, bScale);
		minScale = Mathf.Min (nScale, bScale);
		// Example: 1.0, 1.2 and 0.9 give 0.6 / 0.5 = 1.2 units per second; one pulse runs 1.0 to
		// 1.2 to 0.9 to 1.0, which is 0.6 units in about 0.5 s.
		maxSpeed = ((maxScale - minScale + maxScale - minScale) / 0.5f);

		if (poploop_routine != null)
			StopCoroutine (poploop_routine);
		// After the delay, Wait turns the pulse on and starts WaitNext, which restarts it every
		// period; a period shorter than the pulse restarts it before it finishes.
		poploop_routine = StartCoroutine (Wait (delay, "poploop", 1));
		return this;
	}

	//Play Shake loop effect
	public Animating ShakeLoop(float period, float bAngle = 0.0f, float lAngle = -30.0f, float rAngle = 30.0f, float delay = 0.0f)
	{
		period_shakeloop = period;
		baseAngle = bAngle;
		// Min and Max keep the left angle at or below the base angle and the right angle at or
		// above it.
		leftAngle = Mathf.Min (lAngle, baseAngle);
		rightAngle = Mathf.Max (rAngle, baseAngle);

		if (shakeloop_routine != null)
			StopCoroutine (shakeloop_routine);
		// One shake takes 0.5 s: 0.15 s from base to left, 0.2 s from left to right, then 0.15 s
		// back to base.
		shakeloop_routine = StartCoroutine (Wait (delay, "shakeloop", 1));
		return this;
	}

	//Play Tint loop effect
	public Animating TintLoop(float period, Color a, Color b, string type, float delay = 0.0f)
	{
		period_tintloop = period;
		aColor = a;
		bColor = b;

		// "Image" drives state 1 and "Text" drives state 2. Any other string, or a missing
		// component, stores the period and colours but starts nothing.
		if (type == "Image")
		{
			image = gameObject.GetComponent<Image>();
			if(image != null)
				StartCoroutine(Wait(delay, "tintloop", 1));
		}
		else if (type == "Text")
		{
			text = gameObject.GetComponent<Text>();
			if(text != null)
				StartCoroutine(Wait(delay, "tintloop", 2));
		}
		return this;
	}

	//이미지를 일정시간후에 목표지점으로 채우기 시작하는 함수
	public Animating FillTo(float duration, float target, float delay = 0.0f)
	{
		// Without an Image component, nothing is stored and no state is set.
		image = gameObject.GetComponent<Image>();
		if (image != null)
		{
			fillTarget = Mathf.Clamp01 (target);
			// Update uses only the magnitude of this speed. Example: fillAmount 0.2 to target 0.8
			// over 2 s gives 0.3 per second.
			fillSpeed = (fillTarget - image.fillAmount) / duration;

			if(delay <= 0.0f)
			{
				timer_fillto_delay = 0.0f;
				state_fillto = 1;
			}
			else
				timer_fillto_delay = delay;
		}
		return this;
	}

	//일정시간후 change만큼 이동시키는 함수
	public Animating MoveBy(float duration, Vector3 change, float delay = 0.0f)
	{
		// The speed is the length of change divided by duration. Example: (100, 0, 0) over 0.5 s
		// gives 200 units per second. The target is taken from the position at call time, not when
		// the delay ends.
		moveSpeed = Vector3.Distance(Vector3.zero, change) / duration;
		moveTarget = gameObject.transform.localPosition + change;
		// When the delay ends, Wait also activates the GameObject before movement begins.
		StartCoroutine(Wait (delay, "move", 1));
		return this;
	}


	//일정시간후 target 위치로 보내는 함수
	public Animating MoveTo(float duration, Vector3 target, float delay = 0.0f)
	{
		// The speed uses the distance at call time, so if the object moves during the delay, the
		// trip takes a different time.
		moveSpeed = Vector3.Distance (gameObject.transform.localPosition, target) / duration;
		moveTarget = target;
		StartCoroutine(Wait (delay, "move", 1));
		return this;
	}
		
	//일정시간후 target 크기로 바뀌는 함수
	public Animating ScaleTo(float duration, float scale, float delay = 0.0f)
	{
		scaleTarget = scale;
		// Only the x scale is read, and Update writes the result to all three axes. Example: 1 to
		// 0 over 0.5 s gives a magnitude of 2 per second.
		scaleSpeed = (gameObject.transform.localScale.x - scaleTarget) / duration;

		if(delay <= 0.0f)
		{
			timer_scaleto_delay = 0.0f;
			state_scaleto = 1;
		}
		else
			timer_scaleto_delay = delay;

		return this;
	}

	//일정시간후 투명화시키는 함수
	public Animating FadeOut(float duration, string type, float delay = 0.0f)
	{
		// Any type other than "Image" is treated as Text.
		if(type == "Image")
		{
			image = gameObject.GetComponent<Image>();
			if(image)
			{
				// Dividing the current alpha by duration makes it reach 0 in duration seconds.
				// Example: alpha 1 over 0.25 s fades at 4 per second.
				fadeSpeed = (image.color.a / duration);

				if(delay <= 0.0f)
				{
					timer_fadeout_image_delay = 0.0f;
					state_fadeout = 1;
				}
				else
					timer_fadeout_image_delay = delay;
			}
		}
		else
		{
			text = gameObject.GetComponent<Text>();
			if (text != null)
			{
				fadeSpeed = (text.color.a / duration);

				if(delay <= 0.0f)
				{
					timer_fadeout_text_delay = 0.0f;
					state_fadeout = 2;
				}
				else
					timer_fadeout_text_delay = delay;
			}
		}

		return this;
	}

	//일정시간후 alpha값으로 투명화 시키는 함수
	public Animating FadeTo(float duration, float alpha, string type, float delay = 0.0f)
	{
		// One fadeTarget serves both branches, so fading an Image and a Text at the same time
		// leaves them sharing whichever target was set last.
		fadeTarget = alpha;
		if(type == "Image")
		{
			image = gameObject.GetComponent<Image>();
			if(image != null)
			{
				fadeSpeed = ((fadeTarget - image.color.a) / duration); //양수시 투명도 증가 | 음수시 투명도 감소

				if(delay <= 0.0f)
				{
					timer_fadeto_image_delay = 0.0f;
					state_fadeto = 1;
				}
				else
					timer_fadeto_image_delay = delay;
			}
		}
		else
		{
			text = gameObject.GetComponent<Text>();
			if(text != null)
			{
				fadeSpeed = ((fadeTarget - text.color.a) / duration); //양수시 투명도 증가 | 음수시 투명도 감소

				if(delay <= 0.0f)
				{
					timer_fadeto_text_delay = 0.0f;
					state_fadeto = 2;
				}
				else
					timer_fadeto_text_delay = delay;
			}
		}
		return this;
	}

	//일정시간후 회전시키는 함수
	public Animating RotateBy(float duration, float degree, float delay = 0.0f)
	{
		rotateDuration = duration;
		// The degree is relative; Wait adds the current z angle when the delay ends.
		targetDegree = degree;
		StartCoroutine(Wait(delay, "rotateby", 1));
		return this; 
	}

	/// <summary>
	/// After sec seconds, writes value into the named effect's state. The scale cases also clear
	/// the competing pop states, because those write localScale too.
	/// </summary>
	IEnumerator Wait(float sec, string type, int value)
	{
		yield return new WaitForSeconds(sec);

		switch (type)
		{
		case "poploop":
			state_poploop = value;
			state_popup = 0;
			// Begins the repeat chain only once the first pulse has started, so the delay applies
			// just once.
			poploop_routine = StartCoroutine (WaitNext (period_poploop, type, value));
			break;
		case "popup":
			state_popup = value;
			state_poploop = 0;
			state_scaleto = 0;
			break;
		case "move":
			gameObject.SetActive (true);
			state_move = value;
			break;
		case "scaleto":
			state_scaleto = value;
			state_poploop = 0;
			state_popup = 0;
			break;
		case "fadeout":
			state_fadeout = value;
			break;
		case "fadeto":
			state_fadeto = value;
			break;
		case "fillto":
			state_fillto = value;
			break;
		case "shakeloop":
			state_shakeloop = value;
			angle_timer = 0.0f;
			shakeloop_routine = StartCoroutine (WaitNext (period_shakeloop, type, value));
			break;
		case "tintloop":
			state_tintloop = value;
			break;
		case "rotateby":
			state_rotateby = value;
			// Example: current z 90 and degree 180 make Update rotate from 90 to 270. The current
			// z is read from eulerAngles and so lies between 0 and 360.
			baseDegree = gameObject.transform.localRotation.eulerAngles.z;
			targetDegree += baseDegree;
			rotate_timer = 0.0f;
			break;
		}
	}
		
	/// <summary>
	/// Re-arms the loop state once per period, then starts a copy of itself and stores that handle,
	/// so the chain repeats until Stop or the next PopLoop or ShakeLoop call ends it.
	/// </summary>
	IEnumerator WaitNext(float period, string type, int value)
	{
		yield return new WaitForSeconds(period);

		switch(type)
		{
		case "poploop":
			state_poploop = value;
			break;
		case "shakeloop":
			state_shakeloop = value;
			break;
		}

		Coroutine next = StartCoroutine (WaitNext (period, type, value));
		if (type == "poploop")
			poploop_routine = next;
		else
			shakeloop_routine = next;
	}

	void Update () //Update loop
	{
		#region Check delay timer
		// Each delay timer is checked with one-frame precision, so an effect can start up to one
		// frame after its delay.
		if(timer_popup_delay > 0.0f) //팝업효과 딜레이 타이머
		{
			timer_popup_delay -= Time.deltaTime;
			if(timer_popup_delay <= 0.0f)
			{
				timer_popup_delay = 0.0f;
				state_popup = 1;
			}
		}
		if (timer_scaleto_delay > 0.0f) //크기조절효과 딜레이 타이머
		{
			timer_scaleto_delay -= Time.deltaTime;
			if (timer_scaleto_delay <= 0.0f)
			{
				timer_scaleto_delay = 0.0f;
				// Clears the pop states because they would otherwise fight the scale change over
				// localScale.
				state_scaleto = 1;
				state_poploop = 0;
				state_popup = 0;
			}
		}
		if (timer_fillto_delay > 0.0f) //이미지채우기효과 딜레이 타이머
		{
			timer_fillto_delay -= Time.deltaTime;
			if(timer_fillto_delay <= 0.0f)
			{
				timer_fillto_delay = 0.0f;
				state_fillto = 1;
			}
		}
		if(timer_fadeout_image_delay > 0.0f) //Image 투명화효과 딜레이 타이머
		{
			timer_fadeout_image_delay -= Time.deltaTime;
			if(timer_fadeout_image_delay <= 0.0f)
			{
				timer_fadeout_image_delay = 0.0f;
				state_fadeout = 1;
			}
		}
		if(timer_fadeout_text_delay > 0.0f) //Text 투명화효과 딜레이 타이머
		{
			timer_fadeout_text_delay -= Time.deltaTime;
			if(timer_fadeout_text_delay <= 0.0f)
			{
				timer_fadeout_text_delay = 0.0f;
				state_fadeout = 2;
			}
		}
		if(timer_fadeto_image_delay > 0.0f) //Image 속도조절형 투명화효과 딜레이 타이머
		{
			timer_fadeto_image_delay -= Time.deltaTime;
			if(timer_fadeto_image_delay <= 0.0f)
			{
				timer_fadeto_image_delay = 0.0f;
				state_fadeto = 1;
			}
		}
		if(timer_fadeto_text_delay > 0.0f) //Text 속도조절형 투명화효과 딜레이 타이머
		{
			timer_fadeto_text_delay -= Time.deltaTime;
			if(timer_fadeto_text_delay <= 0.0f)
			{
				timer_fadeto_text_delay = 0.0f;
				state_fadeto = 2;
			}
		}
		#endregion

		#region Update the state of Animating effect
		// Popup grows from the current scale to maxScale, moves to -1 to shrink back to baseScale,
		// then idles at 0. It reads only x and writes a uniform scale.
		if(state_popup > 0) // 팝업 효과 일 때
		{
			gameObject.transform.localScale = Vector3.one * Mathf.MoveTowards (gameObject.transform.localScale.x, maxScale, maxSpeed * Time.deltaTime);
			if(gameObject.transform.localScale.x >= maxScale) //Max 스케일 도달 시 Min 스케일로 돌아오기
				state_popup = -1;
		}
		else if (state_popup < 0) // 축소 효과 일 때
		{
			gameObject.transform.localScale = Vector3.one * Mathf.MoveTowards (gameObject.transform.localScale.x, baseScale, maxSpeed * Time.deltaTime);
			if(gameObject.transform.localScale.x <= baseScale)
				state_popup = 0;
		}

		// Runs after the popup block in the same frame, so when both are active, this block's
		// write is the one kept.
		if (state_poploop > 0) // 팝루프 효과 일 때
		{
			gameObject.transform.localScale = Vector3.one * Mathf.MoveTowards (gameObject.transform.localScale.x, maxScale, maxSpeed * Time.deltaTime);
			if(gameObject.transform.localScale.x >= maxScale) //Max 스케일 도달 시 Min 스케일로 돌아오기
				state_poploop = -1;
		}
		else if (state_poploop == -1) // 축소 효과 일 때
		{
			// Phase -1 shrinks to minScale, then phase -2 grows back to baseScale.
			gameObject.transform.localScale = Vector3.one * Mathf.MoveTowards (gameObject.transform.localScale.x, minScale, maxSpeed * Time.deltaTime);
			if(gameObject.transform.localScale.x <= minScale)
				state_poploop = -2;
		}
		else if (state_poploop == -2) // 확대 효과 일 때
		{
			gameObject.transform.localScale = Vector3.one * Mathf.MoveTowards (gameObject.transform.localScale.x, baseScale, maxSpeed * Time.deltaTime);
			if(gameObject.transform.localScale.x >= baseScale)
				state_poploop = 0;
		}

		// Each channel moves at |b - a| / period / 2 per second. Example: red 0 to 1 with period 2
		// moves 0.25 per second, so one sweep takes 4 s. Each channel has its own rate, so all
		// four arrive together.
		if(state_tintloop == 1)
		{
			if(image != null)
			{
				Color currentColor = image.color;
				currentColor.r = Mathf.MoveTowards(currentColor.r, bColor.r, (Mathf.Abs(bColor.r - aColor.r) / period_tintloop / 2)  * Time.deltaTime);
				currentColor.g = Mathf.MoveTowards(currentColor.g, bColor.g, (Mathf.Abs(bColor.g - aColor.g) / period_tintloop / 2)  * Time.deltaTime);
				currentColor.b = Mathf.MoveTowards(currentColor.b, bColor.b, (Mathf.Abs(bColor.b - aColor.b) / period_tintloop / 2)  * Time.deltaTime);
				currentColor.a = Mathf.MoveTowards(currentColor.a, bColor.a, (Mathf.Abs(bColor.a - aColor.a) / period_tintloop / 2)  * Time.deltaTime);

				image.color = currentColor;
				// MoveTowards lands exactly on bColor, which flips the loop to its return phase
				// toward aColor.
				if(image.color == bColor)
					state_tintloop = -1;
			}
			else
				state_tintloop = 0;
		}
		else if(state_tintloop == 2)
		{
			// The loop stops at 0 if the Text has been destroyed.
			if (text != null)
			{
				Color currentColor = text.color;
				currentColor.r = Mathf.MoveTowards(currentColor.r, bColor.r, (Mathf.Abs(bColor.r - aColor.r) / period_tintloop / 2)  * Time.deltaTime);
				currentColor.g = Mathf.MoveTowards(currentColor.g, bColor.g, (Mathf.Abs(bColor.g - aColor.g) / period_tintloop / 2)  * Time.deltaTime);
				currentColor.b = Mathf.MoveTowards(currentColor.b, bColor.b, (Mathf.Abs(bColor.b - aColor.b) / period_tintloop / 2)  * Time.deltaTime);
				currentColor.a = Mathf.MoveTowards(currentColor.a, bColor.a, (Mathf.Abs(bColor.a - aColor.a) / period_tintloop / 2)  * Time.deltaTime);

				text.color = currentColor;
				if(text.color == bColor)
					state_tintloop = -2;
			}
			else
				state_tintloop = 0;
		}

		else if(state_tintloop == -1)
		{
			// Return phases move back toward aColor and then flip to 1 or 2 to start the next
			// sweep, so the tint never stops unless its state is set to 0 from outside.
			if (image != null)
			{
				Color currentColor = image.color;
				currentColor.r = Mathf.MoveTowards(currentColor.r, aColor.r, (Mathf.Abs(aColor.r - bColor.r) / period_tintloop / 2)  * Time.deltaTime);
				currentColor.g = Mathf.MoveTowards(currentColor.g, aColor.g, (Mathf.Abs(aColor.g - bColor.g) / period_tintloop / 2)  * Time.deltaTime);
				currentColor.b = Mathf.MoveTowards(currentColor.b, aColor.b, (Mathf.Abs(aColor.b - bColor.b) / period_tintloop / 2)  * Time.deltaTime);
				currentColor.a = Mathf.MoveTowards(currentColor.a, aColor.a, (Mathf.Abs(aColor.a - bColor.a) / period_tintloop / 2)  * Time.deltaTime);

				image.color = currentColor;
				if(image.color == aColor)
					state_tintloop = 1;
			}
			else
				state_tintloop = 0;
		}
		else if(state_tintloop == -2)
		{
			if (text != null)
			{
				Color currentColor = text.color;
				currentColor.r = Mathf.MoveTowards(currentColor.r, aColor.r, (Mathf.Abs(aColor.r - bColor.r) / period_tintloop / 2)  * Time.deltaTime);
				currentColor.g = Mathf.MoveTowards(currentColor.g, aColor.g, (Mathf.Abs(aColor.g - bColor.g) / period_tintloop / 2)  * Time.deltaTime);
				currentColor.b = Mathf.MoveTowards(currentColor.b, aColor.b, (Mathf.Abs(aColor.b - bColor.b) / period_tintloop / 2)  * Time.deltaTime);
				currentColor.a = Mathf.MoveTowards(currentColor.a, aColor.a, (Mathf.Abs(aColor.a - bColor.a) / period_tintloop / 2)  * Time.deltaTime);

				text.color = currentColor;
				if(text.color == aColor)
					state_tintloop = 2;
			}
			else
				state_tintloop = 0;
		}

		// Mathf.Lerp clamps its fraction, so a frame that passes 0.15 s or 0.2 s lands exactly on
		// the end angle. Only z rotation is written, and x and y are reset to 0.
		if (state_shakeloop > 0) // 흔들림 루프 효과 일 때
		{
			angle_timer += Time.deltaTime;
			gameObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Lerp(baseAngle, leftAngle, angle_timer / 0.15f));
			if(angle_timer >= 0.15f)
			{
				state_shakeloop = -1;
				angle_timer = 0.0f;
			}
		}
		else if (state_shakeloop == -1)
		{
			angle_timer += Time.deltaTime;
			gameObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Lerp(leftAngle, rightAngle, angle_timer / 0.2f));
			if(angle_timer >= 0.2f)
			{
				state_shakeloop = -2;
				angle_timer = 0.0f;
			}
		}
		else if (state_shakeloop == -2)
		{
			angle_timer += Time.deltaTime;
			gameObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Lerp(rightAngle, baseAngle, angle_timer / 0.15f));
			if(angle_timer >= 0.15f)
			{
				state_shakeloop = 0;
				angle_timer = 0.0f;
			}
		}


		if (state_move > 0) //이동효과 시
		{
			gameObject.transform.localPosition = Vector3.MoveTowards (gameObject.transform.localPosition, moveTarget, moveSpeed * Time.deltaTime);
			// MoveTowards reaches the target exactly, so this equality ends the move.
			if(gameObject.transform.localPosition == moveTarget)
				state_move = 0;
		}

		if (state_scaleto > 0) //크기변경효과 시
		{
			// The absolute speed lets one MoveTowards handle both growing and shrinking.
			gameObject.transform.localScale = Vector3.one * Mathf.MoveTowards (gameObject.transform.localScale.x, scaleTarget, Mathf.Abs (scaleSpeed) * Time.deltaTime);
			if(gameObject.transform.localScale.x == scaleTarget)
				state_scaleto = 0;
		}

		if (state_fillto > 0) //이미지채우기 효과 시
		{
			if(image != null)
			{
				image.fillAmount = Mathf.MoveTowards (image.fillAmount, fillTarget, Mathf.Abs(fillSpeed) * Time.deltaTime);
				if(image.fillAmount == fillTarget)
					state_fillto = 0;
			}
			else
				state_fillto = 0;
		}

		// The component is re-enabled each frame, so a disabled graphic shows while it fades; the
		// state ends once alpha is exactly 0.
		if (state_fadeout == 1) //Image 투명화효과 시
		{
			if(image != null)
			{
				image.enabled = true;
				image.color = new Color (image.color.r, image.color.g, image.color.b, Mathf.MoveTowards (image.color.a, 0, fadeSpeed * Time.deltaTime));
				if(image.color.a == 0)
					state_fadeout = 0;
			}
			else
				state_fadeout = 0;
		}
		else if (state_fadeout == 2) //Text 투명화효과 시
		{
			if(text != null)
			{
				text.enabled = true;
				text.color = new Color (text.color.r, text.color.g, text.color.b, Mathf.MoveTowards (text.color.a, 0, fadeSpeed * Time.deltaTime));
				if(text.color.a == 0)
					state_fadeout = 0;
			}
			else
				state_fadeout = 0;
		}

		if (state_fadeto == 1) //Image 속도조절 투명화효과 시
		{
			if(image != null)
			{
				image.enabled = true;
				// The sign is dropped here because MoveTowards moves in the right direction on its
				// own, whether fading in or out.
				image.color = new Color (image.color.r, image.color.g, image.color.b, Mathf.MoveTowards (image.color.a, fadeTarget, Mathf.Abs(fadeSpeed) * Time.deltaTime));
				if(image.color.a == fadeTarget)
					state_fadeto = 0;
			}
			else
				state_fadeto = 0;
		}
		else if (state_fadeto == 2) //Text 속도조절 투명화효과 시
		{
			if(text != null)
			{
				text.enabled = true;
				text.color = new Color (text.color.r, text.color.g, text.color.b, Mathf.MoveTowards (text.color.a, fadeTarget, Mathf.Abs(fadeSpeed) * Time.deltaTime));
				if(text.color.a == fadeTarget)
					state_fadeto = 0;
			}
			else
				state_fadeto = 0;
		}

		// Lerp uses the elapsed fraction of rotateDuration. Ending at -1 leaves the state idle,
		// because no branch handles negative values.
		if (state_rotateby > 0) //일정시간에 따른 각도변경 시
		{
			rotate_timer += Time.deltaTime;
			gameObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Lerp(baseDegree, targetDegree, rotate_timer / rotateDuration));
			if(rotate_timer >= rotateDuration)
			{
				state_rotateby = -1;
				rotate_timer = 0.0f;
			}
		}

		#endregion
	}
}
