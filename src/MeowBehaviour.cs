using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// A cat in a garden: its saved properties, its clothes, its hunger (it digests one fish every
/// TimeToDigestOneFood seconds, also while the game is closed, and eats from the fish bowls of its
/// garden), what the items dropped on it do, and its states, run by GetStateMachine().
/// </summary>
public class MeowBehaviour : MonoBehaviour
{
	public const float WALK_SPEED = 1f;
	public const float RUN_SPEED = 4f;
	/// <summary>
	/// Seconds the carrot, dog potion and exotic effects last; the big potion lasts BIG_TIME from
	/// the last one eaten.
	/// </summary>
	public const float EFFECT_TIME = 15f;
	public const float BIG_TIME = 30f;
	public const float CHILI_TIME = 6f;
	public const float TALK_TEXT_TIME = 2.5f;
	/// <summary>
	/// PlayerPrefs key (plus the cat id) of the last grooming; the cat is dirty
	/// GameConsts.HOURS_OF_GROOMING hours after it.
	/// </summary>
	public const string GROOM_KEY = "MEOW_GROOM_";
	private static readonly Vector3 HEAD = new Vector3(0, 1.5f, 0);

	public MeowSkin skin;
	public SpineAnimationBehaviour spine;
	public MeowWearingHelper meowWearingHelper;
	public TextMesh txtInfo;

	[HideInInspector]
	public MeowProperties meowProperties;
	[HideInInspector]
	public MeowState meowState;

	[HideInInspector]
	public bool underBigEffect;
	[HideInInspector]
	public int bigScaleTimes;
	[HideInInspector]
	public bool underCarrotEffect;
	[HideInInspector]
	public bool underDogEffect;
	[HideInInspector]
	public bool isExotic;

	private StateMachine<MeowBehaviour> stateMachine;
	private GardenBehaviour garden;
	private bool isDataPending;
	private DateTime groomTime;
	private float bigTime, carrotTime, dogTime, exoticTime, chiliTime;
	private Vector3 normalScale;
	private GameObject rabbit;
	private GameObject dirt;

	void Awake()
	{
		stateMachine = new StateMachine<MeowBehaviour>(this);
		spine.Init();
	}

	void Start()
	{
		if (isDataPending)
		{
			isDataPending = false;
			LoadCatData(meowProperties);
		}
		// A cat paused before its first frame stays paused.
		if (stateMachine.CurrentState == null)
		{
			stateMachine.ChangeState<MeowStandState>();
		}
	}

	void Update()
	{
		Digest();
		UpdateEffects(Time.deltaTime);
		stateMachine.Update(Time.deltaTime);
	}

	public StateMachine<MeowBehaviour> GetStateMachine()
	{
		return stateMachine;
	}

	#region DATA
	/// <summary>
	/// A new cat of this prefab's skin, with the rate of the cat list and an id no other cat of the
	/// player has.
	/// </summary>
	public void CreateNew()
	{
		MeowRate rate = (MeowRate)Enum.Parse(typeof(MeowRate), GameModel.Instance.catRate[skin.ToString()], true);
		MeowProperties prop = new MeowProperties(skin, rate, false, 0);
		while (prop.id == 0 || IsIdInUse(prop.id))
		{
			prop.id = Random.Range(-9999, 9999);
		}
		LoadCatData(prop);
	}

	static bool IsIdInUse(int id)
	{
		foreach (GardenInfo info in PlayerData.Current.gardens)
		{
			if (info.catList != null && info.catList.ContainsKey(id))
			{
				return true;
			}
		}
		return PlayerData.Current.cats.Exists(cat => cat.id == id);
	}

	public void LoadCatData(MeowProperties prop)
	{
		meowProperties = prop;
		if (meowProperties.startDigest == null)
		{
			meowProperties.startDigest = DateTime.Now;
		}
		Digest();
		string saved = PlayerPrefs.GetString(GROOM_KEY + prop.id, string.Empty);
		if (saved == string.Empty)
		{
			SetGroomTime(DateTime.Now);
		}
		else
		{
			groomTime = DateTime.FromBinary(long.Parse(saved));
		}
		ApplyClothes();
		UpdateBarInfo();
	}

	/// <summary>
	/// Takes the properties now (they are read at once) and shows them on the first frame.
	/// </summary>
	public void LoadCatDataDelay(MeowProperties prop)
	{
		meowProperties = prop;
		isDataPending = true;
	}

	public void SetRandomPosition(Vector3 position)
	{
		transform.position = position;
		FaceTo(position.x + Random.Range(-1f, 1f));
	}

	public void UpdateBarInfo()
	{
		txtInfo.text = meowProperties.name + " Lv." + meowProperties.level;
	}

	/// <summary>
	/// The food eaten since startDigest leaves the stomach, one fish every TimeToDigestOneFood
	/// seconds; an empty stomach digests nothing, so the clock starts again at the next fish.
	/// </summary>
	void Digest()
	{
		MeowProperties prop = meowProperties;
		DateTime now = DateTime.Now;
		if (prop.startDigest == null || prop.stomach <= 0)
		{
			prop.startDigest = now;
			return;
		}
		int digested = (int)((now - prop.startDigest.Value).TotalSeconds / prop.TimeToDigestOneFood);
		if (digested <= 0)
		{
			return;
		}
		digested = Math.Min(digested, prop.stomach);
		prop.stomach -= digested;
		prop.startDigest = prop.startDigest.Value.AddSeconds(digested * prop.TimeToDigestOneFood);
	}

	/// <summary>
	/// One fish eaten: the stomach fills by one and the cat gains one exp, going up a level (while
	/// the level table has a next one) when it reaches ExpToLevelUp.
	/// </summary>
	public void EatOneFood()
	{
		MeowProperties prop = meowProperties;
		prop.stomach = Mathf.Min(prop.stomach + 1, prop.MaxStomach);
		prop.exp++;
		if (prop.exp >= prop.ExpToLevelUp && GameModel.Instance.consumeRateSystem.ContainsKey(prop.level + 1))
		{
			prop.level++;
			prop.exp = 0;
			ShowEffect(EffectPool.effectsIndex.heartFly, 1.5f);
			UpdateBarInfo();
		}
		EventDispatcher.Instance.PostEvent(EventID.OnFeedCats, 1);
	}
	#endregion

	#region CLOTHES
	public void SetCloth(string type, string id)
	{
		meowWearingHelper.SetCloth(type, id);
		EventDispatcher.Instance.PostEvent(EventID.OnDressYourCat, IDClothItems());
	}

	public void DisableWing()
	{
		meowWearingHelper.ResetWings();
	}

	/// <summary>
	/// Shows the clothes the properties hold now.
	/// </summary>
	public void ReloadClothes()
	{
		ApplyClothes();
		EventDispatcher.Instance.PostEvent(EventID.OnDressYourCat, IDClothItems());
	}

	void ApplyClothes()
	{
		string[] types = { "Head", "Face", "Neck", "Wings" };
		string[] ids = { meowProperties.clothHead, meowProperties.clothFace, meowProperties.clothNeck, meowProperties.clothWings };
		for (int i = 0; i < types.Length; i++)
		{
			if (string.IsNullOrEmpty(ids[i]))
			{
				if (types[i] == "Wings") meowWearingHelper.ResetWings();
				else meowWearingHelper.ResetCloth(types[i]);
			}
			else
			{
				meowWearingHelper.SetCloth(types[i], ids[i]);
			}
		}
	}

	/// <summary>
	/// The ids of the clothes worn, joined by ':' (the form the dress missions read).
	/// </summary>
	public string IDClothItems()
	{
		List<string> ids = new List<string>();
		foreach (string id in new string[] { meowProperties.clothHead, meowProperties.clothFace, meowProperties.clothNeck, meowProperties.clothWings })
		{
			if (!string.IsNullOrEmpty(id))
			{
				ids.Add(id);
			}
		}
		return string.Join(":", ids.ToArray());
	}
	#endregion

	#region DIRTY
	public bool IsDirtyTime
	{
		get { return (DateTime.Now - groomTime).TotalHours >= GameConsts.HOURS_OF_GROOMING; }
	}

	void SetGroomTime(DateTime time)
	{
		groomTime = time;
		PlayerPrefs.SetString(GROOM_KEY + meowProperties.id, time.ToBinary().ToString());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// A bath: the cat is clean for the next HOURS_OF_GROOMING hours.
	/// </summary>
	public void Clean()
	{
		SetGroomTime(DateTime.Now);
		ShowEffect(EffectPool.effectsIndex.BathService, 3f);
		stateMachine.ChangeState<MeowActState>().Act(MeowState.Shower, "Shower", 3f);
	}

	/// <summary>
	/// Puts on the dirt while the cat is dirty and takes it off once it is clean.
	/// </summary>
	void UpdateDirt()
	{
		bool dirty = IsDirtyTime;
		if (dirty && dirt == null)
		{
			dirt = ShowEffect(EffectPool.effectsIndex.dirtyCat, 0);
			if (dirt != null)
			{
				dirt.transform.SetParent(transform);
				dirt.transform.localPosition = Vector3.zero;
				dirt.GetComponent<DirtyCat>().meow = this;
			}
		}
		else if (!dirty && dirt != null)
		{
			MonoSingleton<EffectPool>.Instance.returnToPool(dirt, EffectPool.effectsIndex.dirtyCat);
			dirt = null;
		}
	}
	#endregion

	#region ITEMS
	public void EatChili()
	{
		chiliTime = CHILI_TIME;
		ShowEffect(EffectPool.effectsIndex.chilli, CHILI_TIME);
		RunChili();
	}

	void RunChili()
	{
		stateMachine.ChangeState<MeowMoveState>().MoveTo(MeowState.ChiliRun, "Run_Fast", RandomPointInGarden(), RUN_SPEED * 1.5f, () =>
		{
			if (chiliTime > 0) RunChili();
			else stateMachine.ChangeState<MeowStandState>();
		});
	}

	/// <summary>
	/// Each potion makes the cat a fifth bigger again; BIG_TIME after the last one it shrinks back.
	/// </summary>
	public void EatBigPotion()
	{
		if (!underBigEffect)
		{
			normalScale = transform.localScale;
		}
		underBigEffect = true;
		bigScaleTimes++;
		bigTime = BIG_TIME;
		transform.DOScale(normalScale * (1 + 0.2f * bigScaleTimes), 0.5f);
		ShowEffect(EffectPool.effectsIndex.smoke, 1f);
	}

	/// <summary>
	/// The cat turns into a rabbit for EFFECT_TIME.
	/// </summary>
	public void EatCarrot()
	{
		underCarrotEffect = true;
		carrotTime = EFFECT_TIME;
		ShowEffect(EffectPool.effectsIndex.smoke, 1f);
		rabbit = ShowEffect(EffectPool.effectsIndex.Rabbit, 0);
		if (rabbit != null)
		{
			rabbit.transform.SetParent(transform);
			rabbit.transform.localPosition = Vector3.zero;
			spine.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The cat looks like a dog (the Pug skin) for EFFECT_TIME.
	/// </summary>
	public void EatDogPotion()
	{
		underDogEffect = true;
		dogTime = EFFECT_TIME;
		ShowEffect(EffectPool.effectsIndex.smoke, 1f);
		spine.setSkin(MeowSkin.Pug.ToString());
		stateMachine.ChangeState<MeowActState>().Act(MeowState.Dog, "Bark", 2f);
	}

	/// <summary>
	/// For EFFECT_TIME the cat smells of chocolate: the other cats of its garden come to it.
	/// </summary>
	public void EatExotic()
	{
		isExotic = true;
		exoticTime = EFFECT_TIME;
		ShowEffect(EffectPool.effectsIndex.exotic, EFFECT_TIME);
		stateMachine.ChangeState<MeowActState>().Act(MeowState.Exotic, "Happy", 3f);
		foreach (MeowBehaviour other in GardenCats())
		{
			if (other != this && !other.isExotic && !other.IsDirtyTime)
			{
				other.ShowEffect(EffectPool.effectsIndex.underExotic, 3f);
				other.GetStateMachine().ChangeState<MeowMoveState>().Follow(MeowState.UnderExotic, "Walk", transform, WALK_SPEED, null);
			}
		}
	}

	public void EatCandy()
	{
		ShowEffect(EffectPool.effectsIndex.heartFly, 2f);
		stateMachine.ChangeState<MeowActState>().Act(MeowState.EatCandy, "Eat", 2f,
			() => stateMachine.ChangeState<MeowActState>().Act(MeowState.Dance, "Dance", 4f));
	}

	void UpdateEffects(float deltaTime)
	{
		chiliTime -= deltaTime;
		if (underBigEffect && (bigTime -= deltaTime) <= 0)
		{
			underBigEffect = false;
			bigScaleTimes = 0;
			transform.DOScale(normalScale, 0.5f);
		}
		if (underCarrotEffect && (carrotTime -= deltaTime) <= 0)
		{
			underCarrotEffect = false;
			if (rabbit != null)
			{
				MonoSingleton<EffectPool>.Instance.returnToPool(rabbit, EffectPool.effectsIndex.Rabbit);
				rabbit = null;
				spine.gameObject.SetActive(true);
			}
		}
		if (underDogEffect && (dogTime -= deltaTime) <= 0)
		{
			underDogEffect = false;
			spine.setSkin(skin.ToString());
		}
		if (isExotic && (exoticTime -= deltaTime) <= 0)
		{
			isExotic = false;
		}
		UpdateDirt();
	}
	#endregion

	#region STATES
	public void Pause()
	{
		stateMachine.ChangeState<MeowActState>().Act(MeowState.Pause, "Idle", float.PositiveInfinity);
	}

	public void SetAnim(string anim)
	{
		spine.setAnim(anim, true);
	}

	/// <summary>
	/// Turns the cat to look toward x (its art looks right).
	/// </summary>
	public void FaceTo(float x)
	{
		float dx = x - transform.position.x;
		if (Mathf.Abs(dx) < 0.01f)
		{
			return;
		}
		Vector3 scale = spine.transform.localScale;
		scale.x = Mathf.Abs(scale.x) * (dx < 0 ? -1 : 1);
		spine.transform.localScale = scale;
	}

	/// <summary>
	/// Chases the ball, kicking it somewhere else in the garden each time it reaches it.
	/// </summary>
	public void ChaseBall(Transform ball, int kicks)
	{
		stateMachine.ChangeState<MeowMoveState>().Follow(MeowState.Chase, "Run", ball, RUN_SPEED, () =>
		{
			if (ball == null)
			{
				stateMachine.ChangeState<MeowStandState>();
				return;
			}
			ball.DOMove(RandomPointInGarden(), 0.6f);
			if (kicks > 1) ChaseBall(ball, kicks - 1);
			else stateMachine.ChangeState<MeowStandState>();
		});
	}

	/// <summary>
	/// Talks with a standing cat close by, or to itself when there is none.
	/// </summary>
	public void Talk()
	{
		MeowBehaviour friend = null;
		foreach (MeowBehaviour other in GardenCats())
		{
			if (other != this && other.meowState == MeowState.Stand && Vector3.Distance(other.transform.position, transform.position) < 3f)
			{
				friend = other;
				break;
			}
		}
		if (friend != null)
		{
			FaceTo(friend.transform.position.x);
			friend.FaceTo(transform.position.x);
			friend.ShowEffect(EffectPool.effectsIndex.talkOther, 3f);
			friend.GetStateMachine().ChangeState<MeowActState>().Act(MeowState.Talk, "Talk", 3f);
			ShowEffect(EffectPool.effectsIndex.talkOther, 3f);
		}
		else
		{
			ShowEffect(EffectPool.effectsIndex.talkAlone, 3f);
		}
		stateMachine.ChangeState<MeowActState>().Act(MeowState.Talk, "Talk", 3f);
	}

	/// <summary>
	/// A speech bubble with the text over the cat; isLeft uses the bubble that opens to the left.
	/// </summary>
	public void ShowTalkText(string text, bool isLeft)
	{
		EffectPool.effectsIndex index = isLeft ? EffectPool.effectsIndex.talkTextLeft : EffectPool.effectsIndex.talkText;
		GameObject bubble = ShowEffect(index, 0);
		if (bubble != null)
		{
			bubble.GetComponent<TalkTextBehaviour>().Show(text, TALK_TEXT_TIME, index);
		}
	}
	#endregion

	#region GARDEN
	/// <summary>
	/// The garden whose cat list holds this cat.
	/// </summary>
	GardenBehaviour Garden
	{
		get
		{
			if (garden == null)
			{
				foreach (GardenBehaviour g in FindObjectsOfType<GardenBehaviour>())
				{
					if (g.meowList != null && g.meowList.Contains(this))
					{
						garden = g;
					}
				}
			}
			return garden;
		}
	}

	List<MeowBehaviour> GardenCats()
	{
		return Garden != null ? Garden.meowList : new List<MeowBehaviour>();
	}

	/// <summary>
	/// A point of the garden's ground: up to 3.5 units left or right of its centre, 1.5 below to 1
	/// above.
	/// </summary>
	public Vector3 RandomPointInGarden()
	{
		Vector3 center = Garden != null ? Garden.transform.position : transform.position;
		return new Vector3(center.x + Random.Range(-3.5f, 3.5f), center.y + Random.Range(-1.5f, 1f), transform.position.z);
	}

	/// <summary>
	/// The nearest bowl of the cat's garden that still has food to eat.
	/// </summary>
	public FishBowlBehavior FindFood()
	{
		FishBowlBehavior nearest = null;
		float best = float.MaxValue;
		foreach (FishBowlBehavior bowl in FindObjectsOfType<FishBowlBehavior>())
		{
			if (!bowl.gameObject.activeInHierarchy || !bowl.canEat || bowl.prop.NumOfFood <= 0 || bowl.prop.GardenIndex != meowProperties.gardenIndex)
			{
				continue;
			}
			float distance = Vector3.Distance(bowl.transform.position, transform.position);
			if (distance < best)
			{
				best = distance;
				nearest = bowl;
			}
		}
		return nearest;
	}

	/// <summary>
	/// A ball (tag "ball") within 6 units, or null.
	/// </summary>
	public GameObject FindBall()
	{
		foreach (GameObject ball in GameObject.FindGameObjectsWithTag("ball"))
		{
			if (Vector3.Distance(ball.transform.position, transform.position) < 6f)
			{
				return ball;
			}
		}
		return null;
	}

	/// <summary>
	/// An effect from the pool over the cat's head, sent back after duration seconds (kept when
	/// duration is 0); null where the scene has no effect pool (a friend's garden).
	/// </summary>
	public GameObject ShowEffect(EffectPool.effectsIndex index, float duration)
	{
		EffectPool pool = MonoSingleton<EffectPool>.Instance;
		if (pool == null)
		{
			return null;
		}
		GameObject effect = pool.getFromPool(index);
		effect.transform.position = transform.position + HEAD;
		if (duration > 0)
		{
			StartCoroutine(ReturnEffect(effect, index, duration));
		}
		return effect;
	}

	IEnumerator ReturnEffect(GameObject effect, EffectPool.effectsIndex index, float duration)
	{
		yield return new WaitForSeconds(duration);
		MonoSingleton<EffectPool>.Instance.returnToPool(effect, index);
	}
	#endregion

	/// <summary>
	/// A tap opens the dressing room on this cat (a dirty one gets its bath instead); in a friend's
	/// garden cats only look.
	/// </summary>
	void OnMouseDown()
	{
		SimulationInstanceBehaviour sim = MonoSingleton<SimulationInstanceBehaviour>.Instance;
		if (sim == null || sim.isStartMoving)
		{
			return;
		}
		EventDispatcher.Instance.PostEvent(EventID.OnTapCat, 1);
		if (IsDirtyTime)
		{
			Clean();
			return;
		}
		ShowEffect(EffectPool.effectsIndex.heartFly, 1.5f);
		Singleton<DressingRoomBehaviour>.Instance.listMeow = GardenCats();
		sim.hideBotUI(false, true);
		Singleton<DressingRoomBehaviour>.Instance.ShowPanel(this);
	}
}
