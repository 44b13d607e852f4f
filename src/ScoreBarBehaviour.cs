/*
 * Animates a UI score bar that fills toward a target score, keeps a cap image at the fill's edge
 * and awards a star and experience for each milestone passed. InitScoreBar takes milestones whose
 * x is a score threshold and whose y is experience, and uses the last x as the full score.
 * addScore raises the target and lights the bar. Update then steps the shown score up at an
 * accelerating speed. On arrival it resets the speed, fades the colour back and plays the light's
 * disappear clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Spine.Unity;

public class ScoreBarBehaviour : MonoBehaviour
{

	public Transform scale;
	public Transform last;
	SkeletonGraphic e; 

	public SpineAnimationBehaviour effect;

	public SpineAnimationBehaviour[] starArr;

	public float speed;
	public float acceleration;
	public float maxspeed;
	public Color RUN_COLOR = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	List<Vector2> scoreList;
	float scaleW;
	float lastW;
	float currentScaleRate;
	float currentX;
	float currentScore;
	float scoreToReach;
	float TotalScore;
	float ParentScaleRate;
	Vector3 position;
	int currentMileStoneCheck;
	bool isStartAddScore;
	bool isEffectOn;
	Coroutine colorBackCoroutine;
	Color OriginalColor;

	Image scaleRenderer ; 
	Image lastRenderer;
	Vector2 vec; 

	// Update is called once per frame
	void Update()
	{
		
		last.localScale = last.localScale; 

		if (isStartAddScore)
		{
			// Speed is used before updateSpeed raises it. With speed 0, acceleration 0.5 and
			// maxspeed 2, the steps run 0, 0.5, 1, 1.5, 2, 2.
			currentScore = Lerp(currentScore, scoreToReach, speed);

			currentScaleRate = currentScore / TotalScore;

			updateScoreBar();

			updateSpeed();

			currentMileStoneCheck = checkMileStonePass(scoreList, currentMileStoneCheck, currentScore);

			// Lerp clamps at the target, so this exact comparison becomes true on the frame the
			// target is reached.
			if (currentScore == scoreToReach)
			{
				// Because speed is reset here, the next addScore starts filling slowly again.
				speed = 0;
				isStartAddScore = false;
				clearColor(scaleRenderer,lastRenderer);
				disappearEffect(effect);
				isEffectOn = false;
			}
		}
	}

	/// <summary>
	/// Must run before addScore, since it fetches the renderers. Milestones are checked strictly in
	/// list order, so an entry whose x is lower than an earlier one's is reached only after that
	/// earlier one is passed.
	/// </summary>
	public void InitScoreBar(List<Vector2> list)
	{
		scoreList = list;
		currentScore = 0;
		scoreToReach = 0;
		currentScaleRate = 0;
		TotalScore = scoreList[scoreList.Count - 1].x;
		ParentScaleRate = 1;

		scaleRenderer = scale.GetComponent<Image>();
		lastRenderer = last.GetComponent<Image>();

		scaleW = scaleRenderer.rectTransform.rect.size.x / ParentScaleRate;
		lastW = lastRenderer.rectTransform.rect.size.x / ParentScaleRate;

		scale.localScale = new Vector3(0, 1f, 1f);
		currentMileStoneCheck = 0;
		isStartAddScore = false;

		isEffectOn = false;
		effect.Init();
		effect.setAnim("None");

		OriginalColor = lastRenderer.color; 

		updateScoreBar();

		InitStar(scoreList);
	}

	void InitStar(List<Vector2> list)
	{ 

		// Stars are placed only when there is exactly one per milestone; otherwise they keep their
		// positions and are not initialised.
		if (list.Count != starArr.Length)
		{
			return;
		}

		for (int i = 0; i < list.Count; i++)
		{
			Vector3 pos = starArr[i].transform.localPosition;

			// Spreads the stars across the combined fill and cap width, centred on zero. With
			// TotalScore 100, x 50, widths summing to 200 and i = 1, the star lands at 0 * 200 - 1
			// = -1.
			pos.x = ((list[i].x / TotalScore) - 0.5f) * (scaleW + lastW) - i; 

			starArr[i].transform.localPosition = pos; 
			starArr[i].Init();
		}
	}

	public void addScore(int score)
	{
		scoreToReach += score;
		// Clamping keeps the target inside the bar, so IsScoreBarMax turns true once the added
		// total reaches the last milestone.
		if (scoreToReach > TotalScore)
		{
			scoreToReach = TotalScore;
		}

		// The flag stops repeated additions during one fill from restarting the run effect.
		if (!isEffectOn)
		{
			activeColor(scaleRenderer,lastRenderer);
			turnOnEffect(effect);
			isEffectOn = true;
		}

		isStartAddScore = true;
	}

	void updateScoreBar()
	{
		position = scale.localScale;
		position.x = currentScaleRate;
		scale.localScale = position;

		// Keeps the cap at the fill's scaled edge. A fill width of 400 at rate 0.25 puts the cap
		// 100 units past the fill's local x.
		last.localPosition = new Vector3(scale.localPosition.x + (((RectTransform) scaleRenderer.transform).rect.size.x * scale.localScale.x), last.localPosition.y);
	}

	void updateSpeed()
	{
		if (speed < maxspeed)
		{
			speed += acceleration;
		}
		else
		{
			speed = maxspeed;
		}
	}

	int checkMileStonePass(List<Vector2> list, int index, float point)
	{
		// Once every milestone has been passed, the index comes back unchanged.
		if (index >= list.Count)
		{
			return index;
		}

	    vec = list[index];
        // At most one milestone advances per call, and its index also picks the sound and the
        // star.
        if (point >= vec.x)
		{

			Singleton<SoundController>.Instance.playSound(index);
			MonoSingleton<GameInstanceBehaviour>.Instance.setExpEarn((int)vec.y);
			achieveStar(starArr[index]);

			index++;
		}

		return index;
	}

	public bool IsScoreBarMax()
	{
		return scoreToReach >= TotalScore;
	}

	float getParentScale(Transform tran, float scale)
	{
		scale *= tran.localScale.x;


		if (tran.parent != null)
		{
			return getParentScale(tran.parent, scale);
		}

		return scale;
	}

	/// <summary>
	/// Steps linearly rather than proportionally: it adds spd and clamps at to, so from 9, to 10
	/// and spd 2 gives 10.
	/// </summary>
	float Lerp(float from, float to, float spd)
	{
		from += spd;

		if (from > to)
		{
			from = to;
		}

		return from;
	}

	void turnOnEffect(SpineAnimationBehaviour eff)
	{
        eff.resetAnimation(true);
        eff.setAnim("Light_Scorebar_Run", true);
	}

	void disappearEffect(SpineAnimationBehaviour eff)
	{
        eff.resetAnimation(true);
        eff.setAnim("Light_Scorebar_Disapear", false);
	}

	void achieveStar(SpineAnimationBehaviour star)
	{
        star.setAnim("Star_Reach", false);
		StartCoroutine(updateAchieveStarAnim(star));
	}

	IEnumerator updateAchieveStarAnim(SpineAnimationBehaviour star)
	{
		// Waits for the one-shot reach clip to finish before switching the star to its looping
		// idle clip.
		while (!star.IsEndOfAnimation())
		{
			yield return null;
		}

        star.setAnim("Star_Idle2", true);
	}

	void activeColor(Image scaleren , Image lastren)
	{
		scaleren.color = RUN_COLOR;
		lastren.color = RUN_COLOR;

		// Stops a fade that is still running, so it cannot pull the run colour back toward the
		// original.
		if (colorBackCoroutine != null)
		{
			StopCoroutine(colorBackCoroutine);
			colorBackCoroutine = null;
		}
	}

	void clearColor(Image scaleren, Image lastren)
	{
		colorBackCoroutine = StartCoroutine(updateClearColor(scaleren, lastren));
	}

	IEnumerator updateClearColor(Image scaleren,Image lastren)
	{
		while (scaleren.color != OriginalColor || lastren.color != OriginalColor)
		{
			// Each frame moves the fill colour a smoothDeltaTime share of the remaining gap, so
			// the fade slows as it nears the original colour.
			scaleren.color = Color.Lerp(scaleren.color, OriginalColor, Time.smoothDeltaTime);
			lastren.color = Color.Lerp(scaleren.color, OriginalColor, Time.smoothDeltaTime);
			yield return null;
		}
	}

}
