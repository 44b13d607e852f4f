/*
 * Runs the end-of-match progress screen. After the appear animation, the earned stars light up one
 * at a time and fly into the end of the score bar, and each star that lands adds 5 experience,
 * which the bar fills toward frame by frame. When filling stops, checkLevelUp either advances the
 * level and carries the overflow into the new bar, or plays a disappear animation, then hides the
 * object and calls the finish callback. The coroutines start each other in a chain and share
 * tempStarArrIndex, StarFinish, scoreToReach, remainScore and isStartAddScore, so Init has to set
 * everything up before any of them run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class EndProgressBehaviour : SpineAnimationBehaviour{

	public Transform bar;

	private Transform scale;
	private Transform last;
	private SpineAnimationBehaviour effect;
	private SpineAnimationBehaviour[] starArr;

	public BitmapNumber txtlevel;

	public float speed;
	public Color RUN_COLOR;

	public float scaleW;	//width of scalebar
	public float lastW;		//width of lastbar

	private float currentScaleRate;	//current scalefactor of scalebar
	private float currentX;

	private int userLevel;
	private float currentScore;
	private float remainScore;
	private float scoreToReach;
	private float TotalScore;
	private int numOfStar;

	private float ParentScaleRate;

	private Vector3 position;
	private Vector3 StarScale = new Vector3(0.5f, 0.5f, 0.5f);

	private bool isStartAddScore;
    private bool isEffectOn;
	private Coroutine colorBackCoroutine;

	private Color OriginalColor;

	private SpriteRenderer scaleRenderer;
	private SpriteRenderer lastRenderer;

	private UnityAction mFinishAction;

	int tempStarArrIndex;
	int StarFinish;

	int starsoundindex = 0;

	bool isLevelUp = false;

	/// <summary>
	/// While filling, currentScore steps by speed each frame, not scaled by time. Example: 10
	/// toward 15 with speed 2 gives 12, 14, then 15 after clamping, and the equality test ends the
	/// fill. The color then fades back, the light effect plays its disappear animation, and
	/// addScoreProcess sees the flag drop.
	/// </summary>
	void Update(){
		if (isStartAddScore){
			currentScore = Lerp(currentScore, scoreToReach, speed);

			updateScoreBar(currentScore, TotalScore);

			if (currentScore == scoreToReach){
				isStartAddScore = false;
				clearColor(scaleRenderer, lastRenderer);
				disappearEffect(effect);
				isEffectOn = false;
			}
		}
	}

	/// <summary>
	/// userlevel is 1-based: levelConfig[userlevel - 1] is the experience needed to finish that
	/// level, so userlevel must be at least 1. OnEarnStars is posted once with the raw star count,
	/// and OnCollect once per star, even for stars beyond the three that are shown.
	/// </summary>
	public void Init(int userlevel, int userexp, int numofstarachieve, UnityEngine.Events.UnityAction action){
		Init();
		userLevel = userlevel;
		currentScore = userexp;
		scoreToReach = currentScore;
		numOfStar = numofstarachieve;
		mFinishAction = action;

		TotalScore = GameModel.Instance.levelConfig[userlevel - 1];
		remainScore = 0;

		// Starts at 1 so that the recursive product in getParentScale begins from a neutral
		// factor.
		ParentScaleRate = 1f;

		ParentScaleRate = getParentScale(this.transform, ParentScaleRate);

		createEndComponent();

		// Started only after createEndComponent, because the star coroutines need starArr and last
		// to be assigned.
		StartCoroutine(appearAnimProcess());

		EvenDispatcherExtension.PostEvent (EventDispatcher.Instance, EventID.OnEarnStars, numofstarachieve);
		for (int i = 0; i < numofstarachieve; i++) {
			EvenDispatcherExtension.PostEvent (EventDispatcher.Instance, EventID.OnCollect, "10.0");
		}
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so any index it picks is valid as long as
	/// the name arrays are not empty.
	/// </summary>
	private void InitCatAnim(SpineAnimationBehaviour anim){

		anim.resetAnimation(true);
		anim.setAnim(GameModel.Instance.catAnimName[UnityEngine.Random.Range(0, GameModel.Instance.catAnimName.Length)], true);
		anim.setSkin(GameModel.Instance.catSkinName[UnityEngine.Random.Range(0, GameModel.Instance.catSkinName.Length)]);
	}

	/// <summary>
	/// Depends on the child layout. Child 1 of this object holds the three stars. Child 0 of bar is
	/// the fill, with its renderer on its first child. Child 1 of bar is the end marker, whose
	/// first child carries the light effect. The stars stay hidden until they are counted in.
	/// </summary>
	private void createEndComponent(){
		Transform gr_end = this.transform.GetChild(1);
		gr_end.localScale *= GameModel.Instance.GlobalScale;


		starArr = new SpineAnimationBehaviour[]{gr_end.GetChild(0).GetComponent<SpineAnimationBehaviour>(), gr_end.GetChild(1).GetComponent<SpineAnimationBehaviour>(), gr_end.GetChild(2).GetComponent<SpineAnimationBehaviour>()};
		disableAllStar(starArr);



		scale = bar.GetChild(0);

		last = bar.GetChild(1);

		scaleRenderer = scale.GetChild(0).GetComponent<SpriteRenderer>();

		lastRenderer = (last).GetComponent<SpriteRenderer>();

		effect = last.GetChild(0).GetComponent<SpineAnimationBehaviour>();
		effect.Init();
		effect.setAnim("None");

		txtlevel.transform.localPosition = Vector3.zero;

		txtlevel.InitDefault();

		updateLevelText(userLevel);

		isStartAddScore = false;
        isEffectOn = false;

		// The prefab color is captured before activeColor ever runs, so updateClearColor fades
		// back to it.
		OriginalColor = lastRenderer.color;

		updateScoreBar(currentScore, TotalScore);
	}

	private IEnumerator appearAnimProcess()
	{
		while (!IsEndOfAnimation()){
			yield return null;
		}

		resetAnimation(true);

		setAnim("Level_Normal_Idle", true);

		// Caps the loops at the three star objects. Example: 5 earned shows 3, even though Init
		// posted 5 collect events.
		if (numOfStar > starArr.Length) numOfStar = starArr.Length;

		StartCoroutine(updateEnableStar(starArr, numOfStar));
	}

	/// <summary>
	/// Shows one star every 0.5 seconds with a sound, then hands over to updateAnimStar.
	/// </summary>
	private IEnumerator updateEnableStar(SpineAnimationBehaviour[] stararr, int numofstar){
		tempStarArrIndex = 0;
		while (tempStarArrIndex < numofstar){
			stararr[tempStarArrIndex].gameObject.SetActive(true);
			stararr[tempStarArrIndex].Init();
            Singleton<SoundController>.Instance.playSound(36);
            yield return new WaitForSeconds(0.5f);
			tempStarArrIndex++;
		}

		StartCoroutine(updateAnimStar(stararr, numofstar));
	}

	/// <summary>
	/// Walks the stars and yields one frame for each star whose animation has not ended, then
	/// starts the flight.
	/// </summary>
	private IEnumerator updateAnimStar(SpineAnimationBehaviour[] stararr, int numofstar){
		tempStarArrIndex = 0;
		while (tempStarArrIndex < numofstar){
			if (!stararr[tempStarArrIndex].IsEndOfAnimation()){
				yield return null;
			}
			tempStarArrIndex++;
		}

		StartCoroutine(updateFlyStar(stararr, numofstar));
	}

	/// <summary>
	/// Launches one star every 0.5 seconds toward the bar end's position at launch time. With zero
	/// stars no landing will ever trigger addScoreProcess, so it is started here instead.
	/// </summary>
	private IEnumerator updateFlyStar(SpineAnimationBehaviour[] stararr, int numofstar){
		tempStarArrIndex = 0;
		while (tempStarArrIndex < numofstar){
			stararr[tempStarArrIndex].setAnim("Star_fly", true);
			Singleton<SoundController>.Instance.playSound(32);
			StartCoroutine(updateSingleStar(stararr[tempStarArrIndex], last.position, numofstar));

			yield return new WaitForSeconds(0.5f);
			tempStarArrIndex++;
		}
		if (numofstar <= 0){
			StartCoroutine(addScoreProcess());
		}
	}

	/// <summary>
	/// Moves the star at 10 world units per second while easing its scale toward half size.
	/// MoveTowards lands exactly on des, so the equality loop ends. Successive landings play sounds
	/// 0, 1 and 2, and the landing that brings StarFinish up to numofstar starts addScoreProcess.
	/// </summary>
	private IEnumerator updateSingleStar(SpineAnimationBehaviour star, Vector3 des, int numofstar){
		while (star.transform.position != des){
			star.transform.position = Vector3.MoveTowards(star.transform.position, des, 10 * Time.smoothDeltaTime);
			star.transform.localScale = Vector3.Lerp(star.transform.localScale, StarScale, 10 * Time.smoothDeltaTime);
			yield return null;
		}

		Singleton<SoundController>.Instance.playSound(starsoundindex);
		starsoundindex++;

		star.gameObject.SetActive(false);

		addScore(5);

		StarFinish++;
		if (StarFinish >= numofstar){
			StartCoroutine(addScoreProcess());
		}

	}

	/// <summary>
	/// Waits until Update has finished filling the bar, so that checkLevelUp sees the final score.
	/// </summary>
	private IEnumerator addScoreProcess()
	{
		while (isStartAddScore){
			yield return null;
		}

		checkLevelUp();
	}
	/// <summary>
	/// A level-up happens only when the bar is exactly full and the level is below MAX_LEVEL.
	/// Example: with TotalScore 20 and current 18, adding 5 clamps the target to 20 and banks 3.
	/// After the level-up the bar restarts at 0, and updateIdleLevelUpAnim re-adds the 3. isLevelUp
	/// makes the final exit use the level-up disappear animation.
	/// </summary>
	private void checkLevelUp(){
		if (currentScore == TotalScore && userLevel < GameConsts.MAX_LEVEL){
			Singleton<SoundController>.Instance.playSound(40);
			isLevelUp = true;
			userLevel++;

			currentScore = 0;
			scoreToReach = 0;

			TotalScore = GameModel.Instance.levelConfig[userLevel - 1];

			updateScoreBar(currentScore, TotalScore);

			updateLevelText(userLevel);

			resetAnimation(true);
			setAnim("Level_LevelUp_Appear");

			bar.position = Vector3.zero;
			StartCoroutine(updateLevelUpAnim());
			// Stores the new level in the player's data as soon as it is reached.
			PlayerData.Current.levelReachInWeek = userLevel;

		}else{

			if (!isLevelUp){
			resetAnimation(true);
			setAnim("Level_Normal_Disppear");
			StartCoroutine(updateDisappearNormalAnim());
		}else{
			resetAnimation(true);
			setAnim("Level_LevelUp_Disappear");
			StartCoroutine(updateDisappearLevelUpAnim());
			}
		}

	}

	private IEnumerator updateDisappearNormalAnim(){
		while (!IsEndOfAnimation()) {
			yield return null;
		}
		yield return new WaitForSeconds(0f);
		end();
	}

	/// <summary>
	/// Once the level-up appear animation ends, event actions are cleared before the idle loop
	/// starts.
	/// </summary>
	private IEnumerator updateLevelUpAnim()
	{
		while (!IsEndOfAnimation()){
			yield return null;
		}
		clearEventAction();

		resetAnimation(true);
		setAnim("Level_LevelUp_Idle", true);

		StartCoroutine(updateIdleLevelUpAnim());
	}

	/// <summary>
	/// Any banked overflow is re-added as a single score and sent back through addScoreProcess and
	/// checkLevelUp, so several level-ups can chain. Otherwise the screen exits.
	/// </summary>
	private IEnumerator updateIdleLevelUpAnim()
	{
		yield return new WaitForSeconds(0f);

		if (remainScore > 0)
		{
			int temp = (int)remainScore;
			remainScore = 0;
			addScore(temp);
			StartCoroutine(addScoreProcess());
		}else{

		resetAnimation(true);
		setAnim("Level_LevelUp_Disappear");

		StartCoroutine(updateDisappearLevelUpAnim());
		}

	}

	/// <summary>
	/// Waits a fixed 1.5 seconds, not for the end of the animation.
	/// </summary>
	private IEnumerator updateDisappearLevelUpAnim()
	{
		yield return new WaitForSeconds(1.5f);
		end();
	}

	/// <summary>
	/// The object is hidden before mFinishAction runs, and mFinishAction must be non-null.
	/// </summary>
	private void end(){
		this.gameObject.SetActive(false);
		mFinishAction();
	}

	/// <summary>
	/// The target is clamped at TotalScore and the excess accumulates in remainScore. isEffectOn
	/// makes sure that the run color and light effect start only once per fill, not once per star.
	/// </summary>
	private void addScore(int score)
	{
		scoreToReach += score;

		if (scoreToReach > TotalScore)
		{
			remainScore += (scoreToReach - TotalScore);
			scoreToReach = TotalScore;
		}

        if (!isEffectOn)
        {
            activeColor(ref scaleRenderer, ref lastRenderer);
            turnOnEffect(effect);
            isEffectOn = true;
        }
        isStartAddScore = true;
	}

	/// <summary>
	/// The fill's x scale is the fraction, and the end marker sits at fraction * scaleW + lastW /
	/// 2. Example: 5 of 20 with scaleW 4 and lastW 1 gives scale 0.25 and x 1.5. total must be
	/// nonzero.
	/// </summary>
	private void updateScoreBar(float current, float total)
	{
		currentScaleRate = current / total;
		position = scale.localScale;
		position.x = currentScaleRate;
		scale.localScale = position;

		currentX = (currentScaleRate) * scaleW + lastW / 2;

		position = last.localPosition;
		position.x = currentX;
		last.localPosition = position;
	}

	private void updateLevelText(int level){
		txtlevel.setValue(level);
	}

	/// <summary>
	/// Multiplies localScale.x up the parent chain. Example: 0.5 under 2 gives 1.
	/// </summary>
	private float getParentScale(Transform tran, float scale){
		scale *= tran.localScale.x;
		if (tran.parent != null){
			return getParentScale(tran.parent, scale);
		}
		return scale;
	}

	/// <summary>
	/// A fixed step, not an interpolation: it adds spd and clamps at to. A start that is already
	/// above to snaps down to it.
	/// </summary>
	private float Lerp(float from, float to, float spd)
	{
		from += spd;
		if (from > to) from = to;
		return from;
	}


	private void turnOnEffect(SpineAnimationBehaviour eff)
	{
		eff.resetAnimation(true);
		eff.setAnim("Light_Scorebar_Run", true);
	}

	private void disappearEffect(SpineAnimationBehaviour eff)
	{
		eff.resetAnimation(true);
		eff.setAnim("Light_Scorebar_Disapear");
	}

	private void disableAllStar(SpineAnimationBehaviour[] arr){
		for (int i = 0; i < arr.Length; i++)
		{
			arr[i].gameObject.SetActive(false);
		}
	}

	private void enableStar(SpineAnimationBehaviour[] arr, int numofstar)
	{
		tempStarArrIndex = 0;
		while (tempStarArrIndex < numofstar)
		{
			arr[tempStarArrIndex].gameObject.SetActive(true);
			tempStarArrIndex++;
		}
	}

	private void flyStar(SpineAnimationBehaviour[] arr, int numofstar)
	{
		tempStarArrIndex = 0;
		while (tempStarArrIndex < numofstar)
		{
			arr[tempStarArrIndex].setAnim("Star_fly", true);
			tempStarArrIndex++;
		}
	}

	/// <summary>
	/// Stops any fade still running, so it cannot pull the colors back while the bar fills.
	/// </summary>
	private void activeColor(ref SpriteRenderer scaleren, ref SpriteRenderer lastren)
	{
		scaleren.color = RUN_COLOR;
		lastren.color = RUN_COLOR;

		if (colorBackCoroutine != null)
		{
			StopCoroutine(colorBackCoroutine);
			colorBackCoroutine = null;
		}
	}

	private void clearColor(SpriteRenderer scaleren, SpriteRenderer lastren)
	{
		colorBackCoroutine = StartCoroutine(updateClearColor(scaleren, lastren));
	}

	/// <summary>
	/// Each frame the colors move a Time.smoothDeltaTime fraction toward OriginalColor. The loop
	/// ends only when both colors match it exactly.
	/// </summary>
	private IEnumerator updateClearColor(SpriteRenderer scaleren, SpriteRenderer lastren)
	{
		while (scaleren.color != OriginalColor || lastren.color != OriginalColor)
		{
			scaleren.color = Color.Lerp(scaleren.color, OriginalColor, Time.smoothDeltaTime);
			lastren.color = Color.Lerp(scaleren.color, OriginalColor, Time.smoothDeltaTime);
			yield return null;
		}
	}
}
