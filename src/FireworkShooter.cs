/*
 * Plays a firework show each time the shooter is enabled, then returns itself and its effects to
 * the global pool. OnEnable takes three particle systems from the pool, hidden, and starts
 * Shooter, which plays a random idle clip each round with a random interval. The Spine "firework"
 * event, registered in Awake, calls Shoot to show one of those systems above the shooter. When the
 * rounds run out, Shooter plays the disappear clip, hands the three systems back and then pools
 * the shooter itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class FireworkShooter : MonoBehaviour
{

    public enum FireworkType
    {
        Normal,
        Image,
        Firework_C
    }
    protected FireworkType firework;
    [Header("Fire work")]
    [SerializeField]
    [Range (0, 20)]
    private float TimeToShoot = 20;
    /// <summary>
    /// Holds the current shot interval; Shooter overwrites it each round, and the next show's fade
    /// length starts from the last value.
    /// </summary>
    private float TimeDistanceShoot = 1f;
    [SerializeField]
    private float TimeMin = 0.3f;
    [SerializeField]
    private float TimeMax = 1f;
    public SpineAnimationBehaviour fireworkShooter;
    private int _numberOfParticles = 0;
    public AudioClip[] soundPlay;
    public AudioSource sound;

    protected List<ParticleSystem> FireworkSystem;

    protected float timeShoot;
    private void Awake()
    {
        fireworkShooter.Init();
        FireworkSystem = new List<ParticleSystem>();
        fireworkShooter.setEventAction("firework", Shoot);
    }

    private void OnEnable()
    {
        // timeShoot counts rounds down, so TimeToShoot is a number of shots rather than a time.
        timeShoot = TimeToShoot;
        firework = (FireworkType)Random.Range(0, 3);
        fireworkShooter.setAnim("Firework_Appear",false);
        FireworkSystem.Add(GlobalObjectPool.Instance.getFromPool(GlobalObjectPool.objectsIndex.firework_A, false).GetComponent<ParticleSystem>());
        FireworkSystem.Add(GlobalObjectPool.Instance.getFromPool(GlobalObjectPool.objectsIndex.firework_B, false).GetComponent<ParticleSystem>());
        FireworkSystem.Add(GlobalObjectPool.Instance.getFromPool(GlobalObjectPool.objectsIndex.firework_C, false).GetComponent<ParticleSystem>());
        StartCoroutine(Shooter());
        

    }
    /// <summary>
    /// Sets the shot count before activation, because OnEnable copies TimeToShoot into timeShoot;
    /// an object that is already active does not run OnEnable again.
    /// </summary>
    public void Init(int numberShooter)
    {
        TimeToShoot = numberShooter;
        gameObject.SetActive(true);
      
    }

    IEnumerator Shooter()
    {
        // The night fade covers every round plus two seconds: with 20 shots and an interval of 1,
        // (1 + 0.2) * 20 + 2 = 26 seconds.
        MonoSingleton<SimulationInstanceBehaviour>.Instance.EnableFadeNight((TimeDistanceShoot + 0.2f) * timeShoot + 2f);
            yield return new WaitForSeconds(0.2f);
            while (timeShoot > 0)
            {
             TimeDistanceShoot = Random.Range(TimeMin, TimeMax);
            
            // Scales the clip so it lasts one interval; an interval of 0.5 plays it at double
            // speed.
            fireworkShooter.setTimeScaleAnimation(1 / TimeDistanceShoot);
            // Integer Random.Range excludes the upper bound, so this yields 1, 2 or 3.
            int randomShoot = Random.Range(1, 4);
            switch (randomShoot)
            {
                case 1:
                    if(fireworkShooter)
                         fireworkShooter.setAnim("Firework_Idle_1",false);
                    break;
                case 2:
                    if (fireworkShooter)
                        fireworkShooter.setAnim("Firework_Idle_2",false);
                    break;
                case 3:
                    if (fireworkShooter)
                         fireworkShooter.setAnim("Firework_Idle_3",false);
                    break;
            }
            timeShoot--;
            if (FireworkSystem.Count > 0)
            {
                yield return new WaitForSeconds(0.2f);
                yield return new WaitForSeconds(TimeDistanceShoot);
            }
        }
       
        yield return null;
        if (fireworkShooter)
        {
            fireworkShooter.setTimeScaleAnimation(1);
            fireworkShooter.setAnim("Firework_Disappear",false);
        }
       
        yield return new WaitForSeconds(3f);
        // Indexes 0, 1 and 2 hold the A, B and C systems in the order OnEnable added them, so each
        // one goes back to its own pool.
        GlobalObjectPool.Instance.returnToPool(FireworkSystem[0].gameObject, GlobalObjectPool.objectsIndex.firework_A);
        GlobalObjectPool.Instance.returnToPool(FireworkSystem[1].gameObject, GlobalObjectPool.objectsIndex.firework_B);
        GlobalObjectPool.Instance.returnToPool(FireworkSystem[2].gameObject, GlobalObjectPool.objectsIndex.firework_C);
        FireworkSystem.Clear();
        yield return new WaitForSeconds(1f);
        GlobalObjectPool.Instance.returnToPool(transform.gameObject, GlobalObjectPool.objectsIndex.fireworkShooter);

    }
    protected void Shoot()
    {
        try
        {
            // Picks one of the three pooled systems at random, lifts it two units above the
            // shooter and shows it (they are taken hidden from the pool).
            ParticleSystem ParticleSystem = FireworkSystem[Random.Range(0, FireworkSystem.Count)];
            ParticleSystem.transform.position = (transform.position + Vector3.up * 2);
            ParticleSystem.gameObject.SetActive(true);
            ParticleSystem.Play();
            if (GameSetting.Instance.SoundEnable)
            {
                sound.PlayOneShot(soundPlay[Random.Range(0, soundPlay.Length)]);
            }
        }
        catch (UnityException uex)
        {

        }
                
    }
}
